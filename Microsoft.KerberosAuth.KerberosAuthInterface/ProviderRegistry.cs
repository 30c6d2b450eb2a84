/*
 * Maps an interface type to an implementation type and hands out instances on request. A single
 * registry is created lazily under a double-checked lock, and its constructor registers the six
 * default providers. `CreateInstance` looks up the requested type, builds the implementation with
 * `Activator`, and keeps that object for later calls unless the registration was made with
 * `noCache`. The finalizer disposes any kept instance that is `IDisposable`.
 */
using System;
using System.Collections.Generic;
using Microsoft.KerberosAuth.KerberosAuthInterface.CloudOperations;
using Microsoft.KerberosAuth.KerberosAuthInterface.Logging;
using Microsoft.KerberosAuth.KerberosAuthInterface.OnPremiseOperations;

namespace Microsoft.KerberosAuth.KerberosAuthInterface
{
    public class ProviderRegistry
    {
        /// <summary>
        /// Guards only the creation of the singleton; it is not taken around registration or
        /// lookup.
        /// </summary>
        private static readonly object SyncLock = new object();

        /// <summary>
        /// One entry per interface type: which class to build, the cached object once built, and
        /// whether caching is disabled.
        /// </summary>
        private class ProviderRegistration
        {
            public Type InstanceType { get; private set; }

            /// <summary>
            /// Stays null until `CreateInstance` first builds a caching provider; a non-null value
            /// is returned as is on every later call.
            /// </summary>
            public object CreatedInstance { get; set; }

            /// <summary>
            /// When true, every `CreateInstance` call constructs a new object. Only the
            /// four-argument `RegisterProvider` can set it, since the generic overloads pass false.
            /// </summary>
            public bool NoCache { get; private set; }

            public ProviderRegistration(Type instanceType, bool noCache)
            {
                InstanceType = instanceType;
                NoCache = noCache;
            }
        }

        /// <summary>
        /// Keyed by the interface type passed to `RegisterProvider` and by `typeof(TProvider)` in
        /// `CreateInstance`, so both must name the same type exactly.
        /// </summary>
        private readonly Dictionary<Type, ProviderRegistration> providers;
        private static volatile ProviderRegistry instance;

        public static ProviderRegistry Instance
        {
            get
            {
                // Same double-checked pattern as the logger: the inner check prevents two
                // registries when threads race past this test.
                if (instance == null)
                {
                    lock (SyncLock)
                    {
                        if (instance == null)
                            instance = new ProviderRegistry();
                    }
                }

                return instance;
            }
        }

        // Called when garbage collected, where implemented dispose to release all the IDisposable objects.
        ~ProviderRegistry()
        {
            // Each registration's cached instance, if any, is disposed when it is IDisposable.
            foreach (var instanceRegistration in providers)
            {
                // `as` yields null for non-disposable objects, and registrations never used or
                // marked `NoCache` hold null, so only stored objects are disposed; uncached
                // instances belong to their callers.
                var disposableInstance = instanceRegistration.Value.CreatedInstance as IDisposable;
                if (disposableInstance != null)
                {
                    disposableInstance.Dispose();
                }
            }
        }

        /// <summary>
        /// Defaults are registered without overwrite, so registering one of these interface types
        /// again later needs `overwrite` true or it throws `InvalidOperationException`.
        /// </summary>
        private ProviderRegistry()
        {
            providers = new Dictionary<Type, ProviderRegistration>();
            // `ConsoleLogger.Instance` resolves `ILogger` through this registry, so this entry is
            // what the rest of the code logs through.
            RegisterProvider<ILogger, ConsoleLogger>();
            RegisterProvider<IOnPremKerberosAuthProvider, OnPremKerberosAuthProvider>();
            RegisterProvider<ILdapClientProvider, LdapClientProvider>();
            RegisterProvider<IAADAuthenticationProvider, InteractiveClientAADAuthenticationProvider>();
            RegisterProvider<IRegistrationServiceProvider, RegistrationServiceProvider>();
            RegisterProvider<IUrlConstantsProvider, UrlConstantsProvider>();
        }

        #region Public methods

        /// <summary>
        /// Create an instance of the specified Provider type if it is registered.
        /// </summary>
        /// <typeparam name="TProvider"></typeparam>
        /// <returns></returns>
        public TProvider CreateInstance<TProvider>() where TProvider : class
        {
            ProviderRegistration providerRegistration;

            try
            {
                // The indexer throws `KeyNotFoundException` for an unregistered type; the catch
                // logs it and rethrows it wrapped in `InvalidOperationException`.
                providerRegistration = providers[typeof(TProvider)];
            }
            catch (Exception ex)
            {
                ConsoleLogger.Instance.WriteError("Error ProviderRegistry: Attempted to create an instance of a provider that is unregistered.");
                ConsoleLogger.Instance.TraceException(ex);

                // re-throw a new exception
                throw new InvalidOperationException("cannot find provider registry", ex);
            }

            // If we're caching the result, return the cache, otherwise create a new instance
            if (providerRegistration.CreatedInstance == null)
            {
                // Needs a public parameterless constructor on the registered type. The type-taking
                // `RegisterProvider` overload does not enforce the interface, so `as` can yield
                // null; a null is never cached and the next call tries again.
                var instance = Activator.CreateInstance(providerRegistration.InstanceType) as TProvider;
                // For a `NoCache` registration the new object is returned but not kept, leaving
                // `CreatedInstance` null so every call reaches this branch.
                if (!providerRegistration.NoCache)
                    providerRegistration.CreatedInstance = instance;

                return instance;
            }

            // Cached path: the same object is returned to every caller of this interface type.
            return (TProvider)providerRegistration.CreatedInstance;
        }

        /// <summary>
        /// Register the instance of a provider within the provider tree.
        /// </summary>
        /// <typeparam name="TInterface"></typeparam>
        /// <typeparam name="TInstance"></typeparam>
        public void RegisterProvider<TInterface, TInstance>()
            where TInstance : TInterface
        {
            // Defaults to refusing duplicates.
            RegisterProvider<TInterface, TInstance>(false);
        }

        /// <summary>
        /// Register the provider overriding any alreay registered instances
        /// </summary>
        /// <typeparam name="TInterface"></typeparam>
        /// <typeparam name="TInstance"></typeparam>
        public void RegisterProvider<TInterface, TInstance>(bool overwrite)
            where TInstance : TInterface
        {
            // Generic registrations always cache; only the type-taking overload can opt out.
            RegisterProvider(typeof(TInterface), typeof(TInstance), overwrite, false);
        }

        public void RegisterProvider(Type interfaceType, Type instanceType, bool overwrite, bool noCache)
        {
            if (instanceType == null)
                throw new ArgumentNullException("instanceType");

            if (interfaceType == null)
                throw new ArgumentNullException("interfaceType");

            // An interface type can hold one registration; a second with `overwrite` false is
            // logged and rejected.
            if (providers.ContainsKey(interfaceType))
            {
                if (!overwrite)
                {
                    ConsoleLogger.Instance.WriteError("Error ProviderRegistry: Attempted to register two providers under the same type to ");
                    throw new InvalidOperationException();
                }

                // Replacing the entry discards the previous registration along with any cached
                // object; that object is not disposed here.
                providers[interfaceType] = new ProviderRegistration(instanceType, noCache);
            }
            else
            {
                // First registration for this interface type.
                providers.Add(interfaceType, new ProviderRegistration(instanceType, noCache));
            }
        }

        #endregion // Public methods
    }
}
