/*
 * Checks how the plug-in reads settings from the two XML strings given to its constructor. It
 * covers typed lookups by setting name in the unsecure document, the default each lookup returns
 * for a name that is not there, and how the network credential is built from both documents.
 */
using System;
using System.Xml;
using LorvoZo.CRM2013.Plugin.RecycleBin.Async.RecycleBin;
using Xunit;

namespace LorvoZo.CRM2013.Plugin.RecycleBin.Tests
{
    public class ConfigurationTests
    {
        /// <summary>
        /// The subclass exposes the parsed unsecure document so the tests can pass it to the lookup
        /// methods.
        /// </summary>
        private class ConfiguredPlugin : SyncRecycleBin
        {
            public ConfiguredPlugin(string unsecureXml, string secureXml) : base(unsecureXml, secureXml) { }

            public XmlDocument Unsecure { get { return UnSecureXmlDocument; } }
        }

        private const string Unsecure =
            "<Settings><setting name='Count'><value>7</value></setting><setting name='Enabled'><value>true</value></setting>" +
            "<setting name='Id'><value>9f4c3a1e-52b0-4e8e-9a55-3f1f7f0c2d11</value></setting>" +
            "<setting name='Login.UserName'><value>crmadmin</value></setting></Settings>";

        /// <summary>
        /// Login.UserName also appears here with a different value, so the credential test can show
        /// which document wins.
        /// </summary>
        private const string Secure =
            "<Settings><setting name='Login.UserName'><value>ignored</value></setting><setting name='Login.Domain'><value>LORVOZO</value></setting>" +
            "<setting name='Login.Password'><value>secret</value></setting></Settings>";

        [Fact]
        public void ConfigurationValuesAndTheirDefaults()
        {
            var plugin = new ConfiguredPlugin(Unsecure, Secure);

            Assert.Equal("crmadmin", plugin.GetConfigDataString(plugin.Unsecure, "Login.UserName"));
            Assert.Equal(7, plugin.GetConfigDataInt(plugin.Unsecure, "Count"));
            Assert.True(plugin.GetConfigDataBool(plugin.Unsecure, "Enabled"));
            Assert.Equal(new Guid("9f4c3a1e-52b0-4e8e-9a55-3f1f7f0c2d11"), plugin.GetConfigDataGuid(plugin.Unsecure, "Id"));

            // A missing name gives a default for its type, not an error: an empty string, -1,
            // false and Guid.Empty.
            Assert.Equal(string.Empty, plugin.GetConfigDataString(plugin.Unsecure, "Missing"));
            Assert.Equal(-1, plugin.GetConfigDataInt(plugin.Unsecure, "Missing"));
            Assert.False(plugin.GetConfigDataBool(plugin.Unsecure, "Missing"));
            Assert.Equal(Guid.Empty, plugin.GetConfigDataGuid(plugin.Unsecure, "Missing"));
        }

        [Fact]
        public void NetworkCredentialTakesFromTheSecureConfigurationWhatTheUnsecureOneLacks()
        {
            var credential = new SyncRecycleBin(Unsecure, Secure).NetworkCredential;

            // The user name comes from the unsecure document even though the secure one also has
            // one, while the domain and password come only from the secure document.
            Assert.Equal("crmadmin", credential.UserName);
            Assert.Equal("LORVOZO", credential.Domain);
            Assert.Equal("secret", credential.Password);
        }
    }
}
