// Stands in for UnityEngine.Ping: it reaches no host and is done at once with time 0.
namespace UnityEngine
{
    public class Ping
    {
        public Ping(string address)
        {
        }

        public bool isDone { get { return true; } }

        public int time { get { return 0; } }
    }
}
