/*
 * Wraps a UIC ActionToken so a caller can block on WaitCompletedSignal and get the typed UicResult
 * for that operation; a result of any other type makes the cast throw.
 */
using System.Net.NetworkInformation;
using ZWave;
using ZWave.UicApplication;
using ZWave.Xml.Application.Logging;
using ZWave.Xml.Application;
using ZWave.Utils;

namespace Zats.Services
{
    public class UicToken
    {






        public class ExpectData : _ActionToken
        {
            public ExpectData(ActionToken token) : base(token) { }
            public UicResult.ExpectData WaitCompletedSignal()
            {
                var result = new UicResult.ExpectData((ExpectDataResult)Token.WaitCompletedSignal());
                // The token is completed only after the result has been built from it; the
                // Inclusion and Exclusion wrappers below do not complete theirs.
                this.Token.Complete();

                return result;
            }
        }

        public class Inclusion : _ActionToken
        {
            public Inclusion(ActionToken token) : base(token) { }
            public UicResult.Inclusion WaitCompletedSignal()
            {
                return new UicResult.Inclusion((InclusionResult)Token.WaitCompletedSignal());
            }
        };

        public class Exclusion : _ActionToken
        {
            public Exclusion(ActionToken token) : base(token) { }
            public UicResult.Exclusion WaitCompletedSignal()
            {
                return new UicResult.Exclusion((ExclusionResult)Token.WaitCompletedSignal());
            }
        };


    }
}
