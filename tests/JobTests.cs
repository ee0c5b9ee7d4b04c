/*
 * Drives Program.Frame with typed lines, whose first word picks the window, and checks the text
 * each frame returns: a host with its own player, a client joining a server in another window and
 * seen there as another player, and the local player's moving, jumping, looking and cursor
 * locking. The constructor resets the static Server and deltaTime, which would otherwise carry
 * over from one test to the next.
 */
using Unity.Netcode;
using Xunit;

namespace Dual
{
    public class JobTests
    {
        Program game = new Program();

        public JobTests()
        {
            NetworkManager.Server = null;
            UnityEngine.Time.deltaTime = 0.1f;
        }

        [Fact]
        public void HostStartsWithAPlayerOfItsOwn()
        {
            game.Frame("1 Host");
            Assert.Contains("Mode: Host\n  own (", game.Frame("1"));
        }

        [Fact]
        public void ClientJoinsARunningServerWhichShowsItsPlayerFollowingIt()
        {
            game.Frame("2 Client");
            // No server has started yet, so StartClient approves nothing and window 2 still shows
            // its Client button.
            Assert.Contains("[Client]", game.Frame("2"));
            game.Frame("1 Server");
            game.Frame("2 Client");
            Assert.Contains("Mode: Client\n  own (", game.Frame("2 MouseX=30 W"));
            Assert.Matches(@"Mode: Server\n  other \((-51.5, 24.9, 2.5|70, 1.6, -75.7)\) body 30 look 0 camera False", game.Frame("1"));
        }

        [Fact]
        public void PlayerControl()
        {
            game.Frame("1 Host");
            for (int i = 0; i < 30; i++)
            {
                game.Frame("1");
            }
            Assert.Matches(@"own \((-51, 0, 2|70.5, 0, -76.2)\) body 90 ", game.Frame("1 MouseX=90 W A"));
            Assert.Contains(", 0.7, ", game.Frame("1 Space"));
            Assert.Contains(", 1.3, ", game.Frame("1 Space"));
            Assert.Contains("body 120 look 80 camera True\n  cursor Locked", game.Frame("1 MouseX=30 MouseY=100 Mouse0"));
            UnityEngine.Time.deltaTime = 0.2f;
            Assert.Matches(", 2.4, .* look 280 camera True\n  cursor None", game.Frame("1 MouseY=-170 Escape"));
        }
    }
}
