// Base of the server stand-ins (game logic, pay and asset servers): an HttpListener on 127.0.0.1
// at a given port, answering one request at a time through Answer.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public abstract class HttpStandIn
{
    private HttpListener listener;

    public void Start(int port)
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(Loop);
    }

    private async Task Loop()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return; // stopped
            }
            int status = 200;
            byte[] reply;
            try
            {
                MemoryStream body = new MemoryStream();
                ctx.Request.InputStream.CopyTo(body);
                reply = Answer(ctx.Request.HttpMethod, Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath), body.ToArray(), ref status);
            }
            catch (Exception e)
            {
                Console.WriteLine(GetType().Name + ": " + e);
                status = 500;
                reply = null;
            }
            ctx.Response.StatusCode = status;
            if (reply != null)
            {
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            }
            ctx.Response.Close();
        }
    }

    /// <summary>
    /// The reply body for a request; status may be changed from 200.
    /// </summary>
    protected abstract byte[] Answer(string method, string path, byte[] body, ref int status);

    /// <summary>
    /// A port that is free now, for starting a stand-in in a test.
    /// </summary>
    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}

/// <summary>
/// A stand-in that speaks the game's protocol: the PUT body, decrypted with the game's own key
/// routine, is a message code byte and the request's JSON; the reply is JSON, encrypted likewise.
/// </summary>
public abstract class ProtoStandIn : HttpStandIn
{
    protected override byte[] Answer(string method, string path, byte[] body, ref int status)
    {
        byte[] data = Utility.UtilTools.KeyDecryption(body);
        string json = System.Text.Encoding.UTF8.GetString(data, 1, data.Length - 1);
        Proto.ProtoResponseBasic reply = Handle((Proto.MsgCode)data[0], json);
        string replyJson = UnityEngine.JsonUtility.ToJson(reply);
        return Utility.UtilTools.KeyEncryption(System.Text.Encoding.UTF8.GetBytes(replyJson));
    }

    protected abstract Proto.ProtoResponseBasic Handle(Proto.MsgCode code, string json);

    protected static T Fail<T>(T reply, Proto.ErrorCode error) where T : Proto.ProtoResponseBasic
    {
        reply.resultCode = 2;
        reply.errorCode = (int)error;
        return reply;
    }
}
