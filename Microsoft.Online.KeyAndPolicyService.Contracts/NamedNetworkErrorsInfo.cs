/*
 * Plain holder pairing a named network with the error messages reported for it.
 */
using System.Collections.Generic;

namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    public class NamedNetworkErrorsInfo
    {
        public string NetworkName { get; set; }

        public IEnumerable<string> Errors { get; set; }
    }
}
