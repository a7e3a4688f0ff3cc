// Stand-in for Unity's UNET (UnityEngine.Networking): NetworkConnection, a local (in-process) or TCP link.
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    /// <summary>
    /// One end of a link. Frames are [ushort size][short msgType][payload], exactly as NetworkWriter
    /// builds them. A TCP link is read on a background thread; a local link (the host's server and
    /// its own client) hands frames straight to the peer's queue. Either way frames wait in
    /// mIncoming until the main thread's pump dispatches them; a null frame means the link closed.
    /// </summary>
    public class NetworkConnection
    {
        public int connectionId;
        public bool isReady;

        internal readonly ConcurrentQueue<byte[]> mIncoming = new ConcurrentQueue<byte[]>();
        internal NetworkConnection mLocalPeer;
        private readonly TcpClient mTcp;
        private readonly NetworkStream mStream;
        private bool mClosed;

        internal NetworkConnection(int aConnectionId)
        {
            connectionId = aConnectionId;
        }

        internal NetworkConnection(int aConnectionId, TcpClient aTcp)
        {
            connectionId = aConnectionId;
            mTcp = aTcp;
            mTcp.NoDelay = true;
            mStream = aTcp.GetStream();
            Thread lReader = new Thread(ReadLoop);
            lReader.IsBackground = true;
            lReader.Start();
        }

        internal bool IsLocal
        {
            get { return mLocalPeer != null; }
        }

        internal void Send(byte[] aFrame)
        {
            if (mClosed)
            {
                return;
            }
            if (mLocalPeer != null)
            {
                mLocalPeer.mIncoming.Enqueue(aFrame);
                return;
            }
            try
            {
                mStream.Write(aFrame, 0, aFrame.Length);
            }
            catch (Exception)
            {
                Close();
                mIncoming.Enqueue(null);
            }
        }

        internal void Close()
        {
            mClosed = true;
            if (mTcp != null)
            {
                mTcp.Close();
            }
        }

        internal static NetworkWriter NewMessage(short aMsgType)
        {
            NetworkWriter lWriter = new NetworkWriter();
            lWriter.Write((short)0);
            lWriter.Write(aMsgType);
            return lWriter;
        }

        internal static byte[] Finish(NetworkWriter aWriter)
        {
            aWriter.FinishMessage();
            return aWriter.ToArray();
        }

        private void ReadLoop()
        {
            try
            {
                byte[] lHeader = new byte[4];
                while (ReadFully(lHeader, 0, 4))
                {
                    int lSize = lHeader[0] | lHeader[1] << 8;
                    byte[] lFrame = new byte[4 + lSize];
                    Array.Copy(lHeader, lFrame, 4);
                    if (!ReadFully(lFrame, 4, lSize))
                    {
                        break;
                    }
                    mIncoming.Enqueue(lFrame);
                }
            }
            catch (Exception)
            {
            }
            mIncoming.Enqueue(null);
        }

        private bool ReadFully(byte[] aBuffer, int aOffset, int aCount)
        {
            while (aCount > 0)
            {
                int lRead = mStream.Read(aBuffer, aOffset, aCount);
                if (lRead <= 0)
                {
                    return false;
                }
                aOffset += lRead;
                aCount -= lRead;
            }
            return true;
        }
    }
}
