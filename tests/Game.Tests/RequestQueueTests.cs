using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    // SessionManager's request queue, in this process through the start's own class,
    // so that requests carry real callbacks: one request in flight and the others sent in order
    // after it, the cannot-connect popup's Retry sending the same request again, and
    // ClearRequestQueue completing the waiting requests with OutOfSync. The engine stand-in is
    // one per process: this is the only test that runs it here.
    public class RequestQueueTests
    {
        static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void OneRequestIsInFlightRetryResendsItAndClearingCompletesTheWaitingOnesWithOutOfSync()
        {
            using (var start = new Start(Start.FindRepo(), GameProcess.NewDataFolder()))
            {
                start.Boot();
                start.Command("wait 2");
                InitializationManager.instance.GoOnline();
                start.Command("wait 2");
                Assert.Equal(InitializationManager.State.OnlineReady, InitializationManager.instance.CurrentState);
                SessionManager session = SessionManager.instance;
                var answers = new List<string>();

                // The first request fails (no server) and stays current; the second waits unsent.
                start.Command("server down");
                session.UserExists(r => answers.Add("exists"));
                session.RankingGetTop10Ranking(r => answers.Add("top10"));
                start.Command("wait 1");
                Assert.Empty(answers);
                Assert.EndsWith("/user/exists", ((NetworkQueue.Request)Field(session, "currentRequest")).url);
                var waiting = (Queue<NetworkQueue.Request>)Field(session, "requestQueue");
                Assert.Single(waiting);
                var popup = (InfoTestPopupController)Runtime.FindObject(typeof(InfoTestPopupController));
                Assert.Equal("Retry", popup.rightLabel.text);

                // Retry sends the failed request again, then the waiting one goes.
                start.Command("server up");
                start.Command("tap InfoTestPopupController.OnRightButton");
                Assert.Equal(new[] { "exists", "top10" }, answers);
                Assert.Null(Field(session, "currentRequest"));

                // Clearing: the waiting request gets a failed OutOfSync answer and is never sent,
                // the failed current one is forgotten, and the next request goes out at once.
                start.Command("server down");
                session.UserExists(r => answers.Add("exists again"));
                session.RankingGetTop10Ranking(r => answers.Add("top10 again"));
                start.Command("wait 1");
                NetworkQueue.Request held = waiting.Peek();
                NetworkQueue.Response cancelled = null;
                System.Action<NetworkQueue.Response> callback = held.callback;
                held.callback = r => { cancelled = r; callback(r); };
                session.ClearRequestQueue();
                Assert.Empty(waiting);
                Assert.Null(Field(session, "currentRequest"));
                Assert.Equal("false", cancelled.headers["success"]);
                Assert.Equal(ErrorCode.OutOfSync, ThriftUtility.DeserializeBinary<Error>(cancelled.bodyBytes).code);

                start.Command("server up");
                session.UserExists(r => answers.Add("exists after clearing"));
                start.Command("wait 1");
                Assert.Equal(new[] { "exists", "top10", "exists after clearing" }, answers);
            }
        }
    }
}
