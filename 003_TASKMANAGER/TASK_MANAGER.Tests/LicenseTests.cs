/*
 * Holds three checks around the licence. InitMain runs against a settings file that was just
 * written and must keep the trial values and the console. ValidateLicense must refuse a signature
 * that was never made, both under a key that cannot be read and under a key that did not sign the
 * terms. The internal Serializer, reached through reflection, must give back the same licence from
 * the text it wrote.
 */
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using TASK_MANAGER.Business_Logic.XML;
using TASK_MANAGER.Initialization;
using TASK_MANAGER.melvavex.Security;
using Xunit;

namespace TASK_MANAGER.Tests
{
    /// <summary>What About shows without a licence, and the licence check itself.</summary>
    public class LicenseTests
    {
        [Fact]
        public void WithoutALicenceInitKeepsTheDemoLimits()
        {
            string sErr;
            Init.ACAD_CONSOLE = Stubs.Console;
            // Writing the settings first puts Stubs.Console into the settings file, so InitMain
            // starts from a known console and no read error is expected.
            new ManXml().UpdtaeSettingsXML(out sErr);
            Assert.Equal("", sErr);

            Init.InitMain(out sErr);

            Assert.Equal("", sErr);
            Assert.False(Init.IsAllow());
            Assert.Equal(Init.LICENSE_TITLE_TRIAL, Init.mtb_license);
            Assert.Equal("5", Init.mtb_tasks_count);
            Assert.Equal("5", Init.mtb_files_count);
            Assert.StartsWith("MTB-", Init.mtb_version);
            Assert.Equal(Stubs.Console, Init.ACAD_CONSOLE);
        }

        [Fact]
        public void ALicenceThatDoesNotVerifyIsRefused()
        {
            var lic = new License();
            lic.LicenseTerms = "<terms><user>someone</user></terms>";
            lic.Signature = Convert.ToBase64String(new byte[128]);

            // The program's own key is empty: it cannot be read.
            Assert.Throws<SecurityException>(() => LicenseAuthorization.ValidateLicense(lic, "", is_user: true));

            // A key that reads, but did not sign these terms.
            string otherKey;
            // Only the public half is passed, as XML, so the key parses. The refusal then comes
            // from the failed signature check, whichever way VerifyData reports it, since
            // ValidateLicense turns both a false result and an exception into SecurityException.
            using (var rsa = new RSACryptoServiceProvider(1024))
                otherKey = rsa.ToXmlString(false);
            Assert.Throws<SecurityException>(() => LicenseAuthorization.ValidateLicense(lic, otherKey, is_dialog: true, user: "someone"));
        }

        [Fact]
        public void TheSerializerReadsBackTheTextItsStringSaveGives()
        {
            var lic = new License { LicenseTerms = "<terms><user>Пётр</user></terms>", Signature = "c2ln" };
            Type serializer = typeof(License).Assembly.GetType("TASK_MANAGER.melvavex.ReadWrite.Serializer");
            // The overloads are picked by parameter type: the Save whose last parameter is an
            // Encoding and returns text, and the Load whose first parameter is a string.
            var save = serializer.GetMethods().Single(m => m.Name == "Save" && m.GetParameters().Last().ParameterType == typeof(Encoding));
            var load = serializer.GetMethods().Single(m => m.Name == "Load" && m.GetParameters()[0].ParameterType == typeof(string));

            string text = (string)save.MakeGenericMethod(typeof(License)).Invoke(null, new object[] { lic, Encoding.UTF8 });
            var back = (License)load.MakeGenericMethod(typeof(License)).Invoke(null, new object[] { text });

            Assert.Equal(lic.LicenseTerms, back.LicenseTerms);
            Assert.Equal(lic.Signature, back.Signature);
        }
    }
}
