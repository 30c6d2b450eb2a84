namespace Microsoft.KerberosAuth.KerberosAuthInterface
{
    using System;
    using System.Globalization;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using Logging;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Models;
    using Microsoft.KerberosAuth.KerberosAuthInterface.Service;

    /// <summary>
    /// Base class for serving RegistrationServiceProvider requests
    /// This both on-prem and cloud interface, inherit this class to implement actual interface
    /// </summary>
    public class RegistrationServiceProviderBase
    {
        /// <summary>
        /// The get desktop sso status function.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>Returns DesktopSsoStatusResult</returns>
        private DesktopSsoStatusResult GetDesktopSsoStatusFunc(TokenAuthenticationRequest request, IDesktopSsoAuthenticationService instance)
        {
            // Blocks on the async call through .Result. A transport failure therefore surfaces as
            // an AggregateException rather than the inner exception.
            DesktopSsoStatusResult result = instance.GetDesktopSsoStatusAsync(request).Result;
            if (!result.IsSuccessful)
            {
                // A reply that arrives but reports failure is turned into an exception, so callers
                // never get back a result whose IsSuccessful is false.
                var msg = string.Format(
                    CultureInfo.CurrentCulture,
                    "Retrieving desktopSso configuration failed. Error message: {0}",
                    result.ErrorMessage);
                ConsoleLogger.Instance.WriteError(msg);
                // The same text is logged first and then thrown, so it still reaches the console
                // if a caller catches the exception without reporting it.
                throw new Exception(msg);
            }

            return result;
        }

        /// <summary>
        /// The upload computer account function.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="instance">The IDesktopSsoAuthenticationService service instance.</param>
        /// <returns>Returns DesktopSsoEnablementResult</returns>
        private DesktopSsoEnablementResult EnableDesktopSsoFunc(DesktopSsoRequest request, IDesktopSsoAuthenticationService instance)
        {
            // Blocks on the upload through .Result. The channel must stay open until this returns,
            // which SendRequest guarantees by running it inside its using blocks.
            DesktopSsoEnablementResult result = instance.EnableDesktopSsoAsync(request).Result;
            if (!result.IsSuccessful)
            {
                // The service's own error text is kept in the message, so the server-side cause
                // reaches the operator.
                var msg = string.Format(
                   CultureInfo.CurrentCulture,
                   "Uploading computer account information failed. Error message: {0}",
                   result.ErrorMessage);
                ConsoleLogger.Instance.WriteError(msg);
                throw new Exception(msg);
            }

            return result;
        }

        /// <summary>
        /// The set sso flag function.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="instance">The IDesktopSsoAuthenticationService service instance.</param>
        /// <returns>Returns DesktopSsoEnablementResult</returns>
        private DesktopSsoEnablementResult EnableDesktopSsoFlagFunc(DesktopSsoEnablementRequest request, IDesktopSsoAuthenticationService instance)
        {
            // Blocks like the other operations. A failure reported by the service becomes an
            // exception in the next step.
            DesktopSsoEnablementResult result = instance.EnableDesktopSsoFlagAsync(request).Result;
            if (!result.IsSuccessful)
            {
                var msg = string.Format(
                    CultureInfo.CurrentCulture,
                    "Setting destopsso flag failed. Error message: {0}",
                    result.ErrorMessage);
                ConsoleLogger.Instance.WriteError(msg);
                throw new Exception(msg);
            }

            return result;
        }

        /// <summary>
        /// Sends requests to the server through a web channel
        /// </summary>
        /// <typeparam name="TRequest">The request type.</typeparam>
        /// <typeparam name="TResult">The response type.</typeparam>
        /// <param name="operationFunc">The operation to perform.</param>
        /// <param name="tenantId">The tenant id for the request.</param>
        /// <param name="request">The request object.</param>
        /// <returns>The result of the operation.</returns>
        private TResult SendRequest<TRequest, TResult>(Func<TRequest, IDesktopSsoAuthenticationService, TResult> operationFunc, string tenantId, string registrationEndpoint, TRequest request)
        {
            using (var factory = new WebChannelFactory<IDesktopSsoAuthenticationService>(new Uri(string.Format(CultureInfo.InvariantCulture, registrationEndpoint, tenantId))))
            {
                var channel = factory.CreateChannel();
                // The operation runs inside an OperationContextScope on this channel, so any
                // message headers or properties set during the call apply only to this request.
                using (var scope = new OperationContextScope((IContextChannel)channel))
                {
                    // The result is returned from inside both using blocks. The scope and the
                    // factory are disposed only after operationFunc has finished blocking.
                    return operationFunc(request, channel);
                }
            }
        }

        /// <summary>
        /// Gets the desktop SSO status.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="tenantId">Tenant id for the DesktopSso configuration</param>
        /// <param name="registrationEndpoint">Registration service endpoint</param>
        /// <returns>A Desktop SSO status result.</returns>
        public DesktopSsoStatusResult GetDesktopSsoStatus(TokenAuthenticationRequest request, string tenantId, string registrationEndpoint)
        {
            // The private *Func methods are passed as delegates, so every operation shares the
            // same channel setup and disposal.
            return this.SendRequest<TokenAuthenticationRequest, DesktopSsoStatusResult>(this.GetDesktopSsoStatusFunc, tenantId, registrationEndpoint, request);
        }

        /// <summary>
        /// Enables the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="tenantId">Tenant id for the DesktopSso configuration</param>
        /// <param name="registrationEndpoint">Registration service endpoint</param>
        /// <returns>A Desktop SSO enablement result.</returns>
        public DesktopSsoEnablementResult EnableDesktopSso(DesktopSsoRequest request, string tenantId, string registrationEndpoint)
        {
            return this.SendRequest<DesktopSsoRequest, DesktopSsoEnablementResult>(this.EnableDesktopSsoFunc, tenantId, registrationEndpoint, request);
        }

        /// <summary>
        /// Enables the desktop sso flag.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="tenantId">Tenant id for the DesktopSso configuration</param>
        /// <param name="registrationEndpoint">Registration service endpoint</param>
        /// <returns>A Desktop SSO enablement result.</returns>
        public DesktopSsoEnablementResult EnableDesktopSsoFlag(DesktopSsoEnablementRequest request, string tenantId, string registrationEndpoint)
        {
            return this.SendRequest<DesktopSsoEnablementRequest, DesktopSsoEnablementResult>(this.EnableDesktopSsoFlagFunc, tenantId, registrationEndpoint, request);
        }
    }
}
