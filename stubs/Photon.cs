// Stand-in for the Photon networking plug-in: a view that knows whether this client owns the
// object, and the stream that the owner writes and a remote copy reads. There is no server: the
// start or a test hands what an owner's stream holds to a remote copy.
using System.Collections.Generic;

public class PhotonView : UnityEngine.MonoBehaviour
{
    /// <summary>Set by whoever creates the view: true on the client that owns the object.</summary>
    public bool isMine;
    public int viewID;
}

public class PhotonMessageInfo { }

public class PhotonStream
{
    readonly Queue<object> values;
    public bool isWriting { get; }

    /// <summary>A stream to write, or one that reads the values another stream was given.</summary>
    public PhotonStream(bool write, IEnumerable<object> received = null)
    {
        isWriting = write;
        values = new Queue<object>(received ?? new object[0]);
    }

    public void SendNext(object value) => values.Enqueue(value);
    public object ReceiveNext() => values.Dequeue();
    public object[] ToArray() => values.ToArray();
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => (PhotonView)GetComponent(typeof(PhotonView));
    }
}
