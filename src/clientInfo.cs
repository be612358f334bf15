/*
 * Holds a connected socket together with two caller-supplied strings, stored unchanged by the
 * constructor.
 */
using System.Net.Sockets;
namespace runweb
{
    class clientInfo
    {
        public Socket client;
        public string uid;
        public string num;
        public clientInfo(Socket clients, string uids, string nums)
        {
            client = clients;
            uid=uids;
            num=nums;
        }
    }
}
