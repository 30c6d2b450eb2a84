/*
 * Gets a token from the registered authentication provider with a user name and password. It
 * checks that the tenant id is the domain part of the name, here example.com.
 */
using System;
using Microsoft.KerberosAuth.KerberosAuthInterface;
using Microsoft.KerberosAuth.KerberosAuthInterface.CloudOperations;
using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
using Xunit;

namespace Security.Tests
{
    public class TokenTests
    {
        [Fact]
        public void UserAndPasswordSignInToTheNamesDomain()
        {
            var provider = ProviderRegistry.Instance.CreateInstance<IAADAuthenticationProvider>();

            var result = provider.GetAuthenticationToken(new Credential("admin@example.com", StandIns.Secure("password")));

            Assert.Equal("example.com", result.TenantId);
            Assert.False(string.IsNullOrEmpty(result.AccessToken));
            // The cast picks the Credential overload of GetAuthenticationToken.
            Assert.Throws<ArgumentNullException>(() => provider.GetAuthenticationToken((Credential)null));
        }
    }
}
