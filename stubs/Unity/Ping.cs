// Stands in for UnityEngine.Ping: it reaches no host, so, like a ping that gets no answer, it never
// completes and its time stays -1.
namespace UnityEngine
{
    public class Ping
    {
        public Ping(string address)
        {
        }

        public bool isDone { get { return false; } }

        public int time { get { return -1; } }
    }
}
