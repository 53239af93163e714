/*
 * Decides whether a server certificate presented during a TLS handshake is accepted, using a
 * signature that matches the .NET certificate validation callback. A certificate with no policy
 * errors always passes. Otherwise each reported problem is rejected unless a matching flag on Main
 * (aliased OP) allows it: HttpAcceptInvalidCertCn covers a host name mismatch,
 * HttpAcceptInvalidCertDate covers expired or badly nested dates, and HttpAcceptInvalidCertCa
 * covers untrusted or incomplete chains. A missing certificate is always refused.
 */
using torneLioO2M2M;
using CyneTra;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml.Schema;

using OP = torneLioO2M2M.Main;

/// <summary> Driver for O2M XML over HTTP API mt.

/// </summary>
namespace torneLioO2M2M
{
    public class TrustAllCert
    {
        /// <summary>
        /// The checks run in a fixed order, and the first one that fails returns false. Example: if
        /// errors holds only RemoteCertificateNameMismatch and HttpAcceptInvalidCertCn is set, no
        /// test rejects it, the chain block is skipped, and the method reaches the final true.
        /// </summary>
        public bool OnValidationCallback(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors)
        {
            // always valid
            if (errors == SslPolicyErrors.None) return true;
            // invalid cn
            if ((errors & SslPolicyErrors.RemoteCertificateNameMismatch) > 0
                && !OP.HttpAcceptInvalidCertCn) return false;
            // cannot verify cert
            if ((errors & SslPolicyErrors.RemoteCertificateNotAvailable) > 0) return false;

            // other errors: check chain
            if ((errors & SslPolicyErrors.RemoteCertificateChainErrors) > 0)
            {
               // Every chain element is examined, and one bad element rejects the whole
               // certificate. An empty ChainStatus leaves nothing to reject, so the method ends up
               // returning true.
               foreach (X509ChainStatus status in chain.ChainStatus)
                {
                    // invalid date cert
                    if ((((int)status.Status) & (int)(X509ChainStatusFlags.NotTimeNested | X509ChainStatusFlags.NotTimeValid)) > 0
                        && !OP.HttpAcceptInvalidCertDate) return false;

                    // revoked or invalid cert in chain
                    if ((((int)status.Status) & (int)(X509ChainStatusFlags.Revoked |
                        X509ChainStatusFlags.NotSignatureValid |
                        X509ChainStatusFlags.NotValidForUsage |
                        X509ChainStatusFlags.Cyclic |
                        X509ChainStatusFlags.InvalidExtension |
                        X509ChainStatusFlags.InvalidPolicyConstraints |
                        X509ChainStatusFlags.InvalidBasicConstraints |
                        X509ChainStatusFlags.InvalidNameConstraints |
                        X509ChainStatusFlags.HasNotSupportedNameConstraint |
                        X509ChainStatusFlags.HasNotDefinedNameConstraint |
                        X509ChainStatusFlags.HasNotPermittedNameConstraint |
                        X509ChainStatusFlags.HasExcludedNameConstraint |
                        X509ChainStatusFlags.CtlNotTimeValid |
                        X509ChainStatusFlags.CtlNotSignatureValid |
                        X509ChainStatusFlags.CtlNotValidForUsage |
                        X509ChainStatusFlags.OfflineRevocation |
                        X509ChainStatusFlags.NoIssuanceChainPolicy)) > 0
                        ) return false;

                    // invalis CA - self signed cert
                    if ((((int)status.Status) & (int)(X509ChainStatusFlags.PartialChain | X509ChainStatusFlags.UntrustedRoot)) > 0
                        && !OP.HttpAcceptInvalidCertCa) return false;

                    // any chain problem not allowed by configuration
                    X509ChainStatusFlags allowed = X509ChainStatusFlags.NoError;
                    // Builds the set of chain flags that the configuration tolerates. The test
                    // below then rejects any status bit outside this set, which also catches flags
                    // not named in the checks above.
                    if (OP.HttpAcceptInvalidCertDate)
                        allowed |= X509ChainStatusFlags.NotTimeNested | X509ChainStatusFlags.NotTimeValid;
                    if (OP.HttpAcceptInvalidCertCa)
                        allowed |= X509ChainStatusFlags.PartialChain | X509ChainStatusFlags.UntrustedRoot;
                    // Example: UntrustedRoot plus RevocationStatusUnknown, with
                    // HttpAcceptInvalidCertCa set, leaves RevocationStatusUnknown after masking,
                    // so false is returned.
                    if ((status.Status & ~allowed) != X509ChainStatusFlags.NoError) return false;
                }
            }

            // remaining errors are accepted by configuration
            return true;
        }
    }
}
