namespace Microsoft.Online.KeyAndPolicyService.Contracts
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Fixed list of region names accepted as supported.
    /// </summary>
    public class AzureRegions
    {
        /// <summary>
        /// Regions defined here : https://azure.microsoft.com/en-us/regions/ 
        /// However, doing a case-insensitive match because the Azure Regions names are mixed case, and internal Regions are all lowercase
        /// </summary>
        private static readonly HashSet<string> Regions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Central US",
            "East US",
            "East US 2",
            "North Central US",
            "South Central US",
            "West US",
            "North Europe",
            "West Europe",
            "East Asia",
            "Southeast Asia",
            "Japan East",
            "Japan West",
            "Brazil South"
        };

        /// <summary>
        /// Returns the shared set itself, so anything added or removed through it changes the list
        /// for every caller.
        /// </summary>
        public static HashSet<string> SupportedRegions
        {
            get
            {
                return Regions;
            }
        }
    }
}
