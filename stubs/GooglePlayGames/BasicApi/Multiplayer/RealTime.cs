// Stand-in for Google Play Games' real-time multiplayer (GooglePlayGames.BasicApi.Multiplayer): the
// client, its listener and Participant. A quick game connects, on later frames, a room with this player
// and one other participant, who sends nothing: the next frame brings OnRoomSetupProgress, one second
// later OnRoomConnected(true). Sent messages are printed (as UTF-8 text). LeaveRoom leaves the room at
// once (OnLeftRoom).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public string DisplayName { get; private set; }

        public Participant(string displayName)
        {
            DisplayName = displayName;
        }
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
    }

    public class RealTimeMultiplayerClient
    {
        private Participant self = new Participant("Player");
        private Participant other = new Participant("Opponent");
        private RealTimeMultiplayerListener listener;
        private bool connected;
        private int room;

        public void AcceptFromInbox(RealTimeMultiplayerListener listener)
        {
            // Unlike Play Games, where this opens the invitation inbox, it shows nothing and never
            // calls the listener.
            Console.WriteLine("[GPGS] AcceptFromInbox: no invitation");
        }

        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            Console.WriteLine("[GPGS] CreateQuickGame " + minOpponents + "-" + maxOpponents + " variant " + variant);
            this.listener = listener;
            connected = false;
            room++;
            PlayGamesHelperObject.Instance.StartCoroutine(Connect(room));
        }

        private IEnumerator Connect(int thisRoom)
        {
            yield return null;
            if (thisRoom != room)
                yield break;
            Console.WriteLine("[GPGS] Room setup: waiting for an opponent");
            listener.OnRoomSetupProgress(20f);
            yield return new WaitForSecondsRealtime(1f);
            if (thisRoom != room)
                yield break;
            connected = true;
            Console.WriteLine("[GPGS] Room connected: " + self.DisplayName + ", " + other.DisplayName);
            listener.OnRoomConnected(true);
        }

        public bool IsRoomConnected()
        {
            Console.WriteLine("[GPGS] IsRoomConnected = " + connected);
            return connected;
        }

        public void ShowWaitingRoomUI()
        {
            // Shows nothing, unlike Play Games, which opens its waiting room screen.
            Console.WriteLine("[GPGS] ShowWaitingRoomUI");
        }

        public List<Participant> GetConnectedParticipants()
        {
            Console.WriteLine("[GPGS] GetConnectedParticipants" + (connected ? "" : ": no room"));
            return connected ? new List<Participant> { self, other } : new List<Participant>();
        }

        public Participant GetSelf()
        {
            Console.WriteLine("[GPGS] GetSelf" + (connected ? "" : ": no room"));
            return connected ? self : null;
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            // Sends nothing, whereas Play Games delivers the data to the other participants; the
            // bytes are decoded as UTF-8 only for the printed line.
            Console.WriteLine("[GPGS] SendMessageToAll " + (reliable ? "reliable " : "unreliable ") + Encoding.UTF8.GetString(data) + (connected ? "" : ": no room"));
        }

        public void LeaveRoom()
        {
            if (listener == null)
            {
                Console.WriteLine("[GPGS] LeaveRoom: no room");
                return;
            }
            Console.WriteLine("[GPGS] LeaveRoom");
            RealTimeMultiplayerListener left = listener;
            listener = null;
            connected = false;
            room++;
            left.OnLeftRoom();
        }
    }
}
