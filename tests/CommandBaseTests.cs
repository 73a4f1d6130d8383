/*
 * Checks that a CommandBase built from a parameterless action still runs that action when Execute
 * receives a binding parameter.
 */
using GarvoTia.Commons;
using Xunit;

namespace GarvoTia.Tests
{
    public class CommandBaseTests
    {
        [Fact]
        public void ParameterlessCommandRunsWhenABindingPassesAParameter()
        {
            bool ran = false;
            var command = new CommandBase(() => ran = true);

            command.Execute("mode");

            Assert.True(ran);
        }
    }
}
