/*
 * Drives the registration service provider against the local HTTP server that StandIns starts once
 * per process. Every test uses a new GUID tenant, so status recorded by one test never shows up in
 * another's queries.
 */
using System;
using Microsoft.KerberosAuth.KerberosAuthInterface;
using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
using Xunit;

namespace Security.Tests
{
    public class RegistrationTests
    {
        /// <summary>
        /// The provider is created before the constructor starts the server, since only its calls
        /// need the server.
        /// </summary>
        private readonly IRegistrationServiceProvider provider = ProviderRegistry.Instance.CreateInstance<IRegistrationServiceProvider>();
        private readonly string tenant = Guid.NewGuid().ToString();

        public RegistrationTests()
        {
            StandIns.StartRegistrationService();
        }

        [Fact]
        public void EnabledDomainShowsInStatus()
        {
            var computer = new DesktopSsoComputerInfo("AZUREADSSOACC", "corp.example.com", "secret");

            // Enabling a domain sets Exists and lists the domain but leaves the Enable flag false.
            Assert.True(this.provider.EnableDesktopSso(new DesktopSsoRequest(true, computer, "token"), this.tenant).IsSuccessful);

            var status = this.provider.GetDesktopSsoStatus(new TokenAuthenticationRequest("token"), this.tenant);
            Assert.True(status.Exists);
            Assert.False(status.Enable);
            Assert.Equal(new[] { "corp.example.com" }, status.Domains);
        }

        [Fact]
        public void FlagShowsInStatusAndAFailedReplyThrows()
        {
            // The flag on its own sets Enable while Exists stays false, so the two are recorded
            // separately.
            this.provider.EnableDesktopSsoFlag(new DesktopSsoEnablementRequest("token", true), this.tenant);
            var status = this.provider.GetDesktopSsoStatus(new TokenAuthenticationRequest("token"), this.tenant);
            Assert.True(status.Enable);
            Assert.False(status.Exists);

            // Assert.Throws matches the exact type, so a failed reply must surface as a plain
            // Exception carrying the server's message.
            var failure = Assert.Throws<Exception>(() => this.provider.EnableDesktopSso(new DesktopSsoRequest(true, string.Empty, "corp.example.com", "AZUREADSSOACC", "token"), this.tenant));
            Assert.Contains("secret is empty", failure.Message);
        }
    }
}
