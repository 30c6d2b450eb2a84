namespace Microsoft.Online.Deployment.PowerShell
{
    using System;
    using System.Management.Automation;
    using System.Security;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents error thrown while running a powershell cmdlet.
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    public class PowerShellInvocationException : Exception
    {
        /// <summary>
        /// Gets FQID of given error.
        /// </summary>
        public string FullyQualifiedErrorId { get; private set; }

        /// <summary>
        /// Initializes new instance of <see cref="PowerShellInvocationException"/> class.
        /// </summary>
        public PowerShellInvocationException()
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="PowerShellInvocationException"/> class.
        /// </summary>
        /// <param name="message">
        /// Exception message.
        /// </param>
        public PowerShellInvocationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="PowerShellInvocationException"/> class.
        /// </summary>
        /// <param name="message">
        /// Exception message.
        /// </param>
        /// <param name="exception">
        /// Exception thrown while executing cmdlet.
        /// </param>
        public PowerShellInvocationException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="PowerShellInvocationException"/> class.
        /// </summary>
        /// <param name="message">
        /// Exception message.
        /// </param>
        /// <param name="innerException">
        /// Exception thrown while executing cmdlet.
        /// </param>
        /// <param name="fullyQualifiedErrorId">
        /// The ID of the exception.
        /// </param>
        public PowerShellInvocationException(string message, Exception innerException, string fullyQualifiedErrorId)
            : base(message, innerException)
        {
            this.FullyQualifiedErrorId = fullyQualifiedErrorId;
        }

        /// <summary>
        /// Initializes new instance of <see cref="PowerShellInvocationException"/> class.
        /// </summary>
        /// <param name="info">
        /// The SerializationInfo that holds the serialized object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The StreamingContext that contains contextual information about the source or destination.
        /// </param>
        protected PowerShellInvocationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            this.FullyQualifiedErrorId = info.GetString(nameof(this.FullyQualifiedErrorId));
        }

        /// <summary>
        /// Set the SerializationInfo with information about the exception.
        /// </summary>
        /// <param name="info">
        /// The SerializationInfo that holds the serialized object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The StreamingContext that contains contextual information about the source or destination.
        /// </param>
        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            info.AddValue(nameof(this.FullyQualifiedErrorId), this.FullyQualifiedErrorId);
            base.GetObjectData(info, context);
        }
    }
}
