/*
 * Checks that a request naming no registered handler gets exactly one error line and that the
 * agent exits.
 */
using Xunit;

namespace Security.Tests
{
    public class AgentTests
    {
        [Fact]
        public void UnknownHandlerAnswersErrorAndAgentEndsWithInput()
        {
            var answers = Agent.Answer(null, "nobody none v1 payload");

            Assert.Equal(new[] { "error: No handler is registered for nobody/none/v1." }, answers);
        }
    }
}
