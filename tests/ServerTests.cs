/*
 * Stopping the server right after starting it leaves its address unreachable. After one frame, the
 * sent command's callback gets a reply whose error is SERVER_UNAVAILABLE.
 */
using Astrolords.Datatypes;
using Assets.Scripts.AstroLords.Net;
using Xunit;

public class ServerTests : GameTest
{
    [Fact]
    public void AnUnreachableServerIsAnError()
    {
        StartServer();
        Server.Stop();
        CommandData error = null;
        NetworkCommandsProcessor.Instance.Send(new CommandData(ServerCommand.GetStorage), (reply, sent) => error = reply);
        Frames();

        Assert.Equal("SERVER_UNAVAILABLE", error.GetString("error"));
    }
}
