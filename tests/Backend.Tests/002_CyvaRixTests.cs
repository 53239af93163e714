/*
 * Checks that the CyvaRix factories build driver and user settings objects from a protocol or type
 * name and reject unknown names, and that a failed untyped OperationResult becomes a typed one
 * that keeps its errors.
 */
using System;
using CyvaRix;
using CyvaRix.Config.Driver;
using CyvaRix.Config.User;
using Xunit;

public class CyvaRixTests
{
    [Fact]
    public void SettingsClassesAreMadeByProtocolOrTypeName()
    {
        // The protocol name TMobile is expected to give ConfigDriverMelriVia, not a class named
        // after TMobile.
        Assert.IsType<ConfigDriverMelriVia>(ConfigDriver.Create("TMobile"));
        Assert.IsType<ConfigDriverHttpClient>(ConfigDriver.Create("HTTPClient"));
        Assert.IsType<ConfigUserSql>(ConfigUser.Create("sql"));
        Assert.IsType<ConfigUserForwarder>(ConfigUser.Create(UserTypes.Forwarder));
        Assert.Throws<ArgumentException>(() => ConfigDriver.Create("SNPP"));
        Assert.Throws<ArgumentException>(() => ConfigUser.Create("Nobody"));
    }

    [Fact]
    public void FailureIsCarriedOverToTypedResult()
    {
        var typed = new OperationResult<RegistrationInfo>(OperationResult.OperationFailedResult("no such driver"));
        Assert.False(typed.Result);
        Assert.Equal(new[] { "no such driver" }, typed.Errors);
        Assert.NotNull(typed.Data);
    }
}
