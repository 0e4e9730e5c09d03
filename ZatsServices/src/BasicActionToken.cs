using ZWave;
using ZWave.BasicApplication.Operations;

namespace Zats.Services
{
    /// <summary>
    /// The BasicToken types over the tokens of the Z-Wave library's operations.
    /// </summary>
    public static class BasicActionToken
    {
        public class Void : BasicToken.Void
        {
            /// <summary>
            /// Init keeps the library token; the calls below go to it.
            /// </summary>
            public Void(ActionToken token) { Init(token); }
            public override BasicResult.Void WaitCompletedSignal() => new BasicActionResult.Void(Token.WaitCompletedSignal());
        }

        public class AddNode : BasicToken.AddNode
        {
            public AddNode(ActionToken token) { Init(token); }
            /// <summary>
            /// The cast needs a token of an add or remove node operation; any other result type
            /// throws InvalidCastException.
            /// </summary>
            public override BasicResult.AddNode WaitCompletedSignal() => new BasicActionResult.AddNode((AddRemoveNodeResult)Token.WaitCompletedSignal());
            /// <summary>
            /// Passed through from the library token, as in RemoveNode.
            /// </summary>
            public override bool IsStateActive => Token.IsStateActive;
        }

        public class RemoveNode : BasicToken.RemoveNode
        {
            public RemoveNode(ActionToken token) { Init(token); }
            public override BasicResult.RemoveNode WaitCompletedSignal() => new BasicActionResult.RemoveNode((AddRemoveNodeResult)Token.WaitCompletedSignal());
            public override bool IsStateActive => Token.IsStateActive;
        }

        public class SetLearnMode : BasicToken.SetLearnMode
        {
            public SetLearnMode(ActionToken token) { Init(token); }
            /// <summary>
            /// The cast needs a learn mode token; another result type throws InvalidCastException.
            /// </summary>
            public override BasicResult.SetLearnMode WaitCompletedSignal() => new BasicActionResult.SetLearnMode((SetLearnModeResult)Token.WaitCompletedSignal());
        }
    }
}
