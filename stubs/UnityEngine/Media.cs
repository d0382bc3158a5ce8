// Stand-in for the Unity engine (no Unity here): sound, animation and sprite holders that record
// what was asked of them (nothing is heard or seen), and WWW, a real HTTP GET.
// Left out: playback, audio mixing, animation graphs, textures, POST and headers in WWW.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    // Blank art: a name only. (Unity makes sprites from textures; here they are made with new.)
    public class Sprite : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        // Stand-in only: the state last asked for with Play.
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    // An HTTP GET on a background thread through .NET's WebClient (under Mono the default proxy
    // comes from http_proxy). A coroutine may yield it until isDone.
    public class WWW
    {
        readonly string address;
        volatile bool done;
        string body = "";
        byte[] data = new byte[0];
        string failure;

        public WWW(string url)
        {
            address = url;
            Thread t = new Thread(Fetch);
            t.IsBackground = true;
            t.Start();
        }

        void Fetch()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    data = client.DownloadData(address);
                }
            }
            catch (WebException e)
            {
                failure = e.Message;
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        response.GetResponseStream().CopyTo(ms);
                        data = ms.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                // Any other failure leaves the text empty.
                failure = e.Message;
            }
            body = Encoding.UTF8.GetString(data);
            done = true;
        }

        public string url
        {
            get { return address; }
        }

        public bool isDone
        {
            get { return done; }
        }

        public string text
        {
            get { return done ? body : ""; }
        }

        // Null unless the request failed.
        public string error
        {
            get { return done ? failure : null; }
        }
    }
}
