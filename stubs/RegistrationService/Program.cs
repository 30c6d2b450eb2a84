// Starts the registration-service stand-in (see RegistrationServer.cs) and serves until stopped.
namespace Security.Stubs.RegistrationService
{
    using System;
    using System.Threading;

    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8089/";
            using (new RegistrationServer(prefix))
            {
                Console.WriteLine("Registration service stand-in listening on {0}; stop it with Ctrl+C.", prefix);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
