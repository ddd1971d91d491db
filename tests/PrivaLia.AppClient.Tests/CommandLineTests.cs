using PrivaLia.AppClient;
using Xunit;

namespace PrivaLia.AppClient.Tests
{
	public class CommandLineTests
	{
		[Fact]
		public void HostAndPortSwitchesAreParsed()
		{
			var commandLine = new CommandLine(new[] { "/host:127.0.0.1", "/port:9500", "/firstuse" });

			Assert.Equal(new[] { "127.0.0.1" }, commandLine.HostName);
			Assert.Equal(new[] { 9500 }, commandLine.Port);
		}
	}
}
