/*
 * Checks how GetKeyWord reads sample texts: a plain first word comes back upper-cased without
 * leading blanks, a comma or a line break, a text starting with a dot comes back whole, and blank
 * text gives an empty keyword.
 */
using ozApplicationAPI;
using Xunit;

public class ozApplicationAPITests {
  static string KeyWord(string text) {
    return new OzApplicationSMS { MessageData = text }.GetKeyWord();
  }

  // The auto-reply plugin (013) picks its answer by this keyword.
  [Fact]
  public void KeyWordIsFirstWordInUpperCase() {
    Assert.Equal("QUOTE", KeyWord("QUOTE Intruder Alarm"));
    Assert.Equal("QUOTE", KeyWord("  quote,now"));
    Assert.Equal("STOP", KeyWord("stop\r\n"));
    Assert.Equal(".QUOTE X", KeyWord(".quote x"));
    Assert.Equal("", KeyWord("   "));
  }
}
