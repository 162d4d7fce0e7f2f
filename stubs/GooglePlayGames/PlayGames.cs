// Stand-in for Google Play Games' sign-in and real-time room (a game's server, not rebuilt). The signed-in
// player's display name is the PLAYER_NAME setting. The first run opens a two-seat room on ROOM_HOST:ROOM_PORT
// (default localhost:26760), the second joins it; each message sent reaches the other seat's listener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GooglePlayGames
{
    public interface RealTimeMultiplayerListener
    {
        void OnRoomConnected();

        void OnRealTimeMessageReceived(string senderId, byte[] data);
    }

    public class Participant
    {
        public string ParticipantId;
        public string DisplayName;
    }

    public class PlayGamesPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        public readonly RealTimeMultiplayer RealTime = new RealTimeMultiplayer(Environment.GetEnvironmentVariable("PLAYER_NAME") ?? "PLAYER");
    }

    public class RealTimeMultiplayer
    {
        private readonly string displayName;
        private readonly List<Participant> participants = new List<Participant>();
        private Participant self;
        private TcpListener room;
        private TcpClient peer;
        private BinaryWriter writer;

        public RealTimeMultiplayer(string displayName)
        {
            this.displayName = displayName;
        }

        /// <summary>
        /// Opens the room, or joins the one already open; the listener hears OnRoomConnected once both
        /// seats are taken, on the thread that made this call where that thread runs a frame loop.
        /// </summary>
        public void CreateQuickGame(RealTimeMultiplayerListener listener)
        {
            SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
            IPAddress address = Dns.GetHostAddresses(Environment.GetEnvironmentVariable("ROOM_HOST") ?? "localhost")[0];
            int port = int.Parse(Environment.GetEnvironmentVariable("ROOM_PORT") ?? "26760");
            participants.Clear();
            try
            {
                room = new TcpListener(address, port);
                room.Start();
                self = new Participant { ParticipantId = "p_1", DisplayName = displayName };
            }
            catch (SocketException)
            {
                room = null;
                self = new Participant { ParticipantId = "p_2", DisplayName = displayName };
            }
            new Thread(() => Connect(listener, context, address, port)) { IsBackground = true }.Start();
        }

        public Participant GetSelf()
        {
            return self;
        }

        /// <summary>
        /// Both seats, ordered by participant id, so both sides see the same order.
        /// </summary>
        public List<Participant> GetConnectedParticipants()
        {
            return participants;
        }

        public void SendMessageToAll(byte[] data)
        {
            try
            {
                writer.Write(data.Length);
                writer.Write(data);
            }
            catch (IOException)
            {
                // The other seat has left: a message to an empty seat goes nowhere.
            }
        }

        public void LeaveRoom()
        {
            room?.Stop();
            peer?.Close();
        }

        private void Connect(RealTimeMultiplayerListener listener, SynchronizationContext context, IPAddress address, int port)
        {
            try
            {
                if (room != null)
                {
                    peer = room.AcceptTcpClient();
                    room.Stop();
                }
                else
                {
                    peer = new TcpClient();
                    peer.Connect(address, port);
                }
                writer = new BinaryWriter(peer.GetStream());
                BinaryReader reader = new BinaryReader(peer.GetStream());
                writer.Write(self.ParticipantId);
                writer.Write(self.DisplayName);
                Participant other = new Participant { ParticipantId = reader.ReadString(), DisplayName = reader.ReadString() };
                participants.Add(self);
                participants.Add(other);
                participants.Sort((a, b) => string.CompareOrdinal(a.ParticipantId, b.ParticipantId));
                context.Post(_ => listener.OnRoomConnected(), null);
                while (true)
                {
                    byte[] data = reader.ReadBytes(reader.ReadInt32());
                    context.Post(_ => listener.OnRealTimeMessageReceived(other.ParticipantId, data), null);
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
            {
                // The room has closed.
            }
        }
    }
}
