// Stand-in for the phone's data service (com.httpservices.service.DataHandle): it holds its data in
// memory. Scores are only those a test adds; RecordPayInfo keeps the pay records. A call with nothing to
// answer fails with the receive code EMPTYDATA, as the service does; without the activity it cannot be had.
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.httpservices.service
{
    public class DataHandle
    {
        public static int EMPTYDATA = 204;
        public const int OK = 200;
        static DataHandle instance;
        readonly Dictionary<int, List<string[]>> scores = new Dictionary<int, List<string[]>>();
        /// <summary>The fees RecordPayInfo kept.</summary>
        public readonly List<int> payRecords = new List<int>();
        int receiveCode = OK;
        string receiveString = "";
        bool started;

        /// <summary>The service runs in the game's activity: without one it cannot start.</summary>
        public static DataHandle getInstance(object activity)
        {
            if (activity == null) throw new ArgumentNullException("activity");
            return instance ?? (instance = new DataHandle());
        }

        /// <summary>For a test: a player's score on a board.</summary>
        public void AddScore(int type, string id, int score)
        {
            if (!scores.ContainsKey(type)) scores[type] = new List<string[]>();
            scores[type].Add(new[] { id, score.ToString() });
        }
        /// <summary>For a test: forget everything.</summary>
        public static void Clear() { instance = null; }

        public bool AppStart() { started = true; receiveCode = OK; return true; }
        public bool isConnect() { return started; }
        public int getReceiveCode() { return receiveCode; }
        public string getReceiveString() { return receiveString; }

        List<string[]> Board(int type)
        {
            List<string[]> list;
            if (!started) { receiveCode = 500; receiveString = "service not started"; throw new InvalidOperationException(receiveString); }
            if (!scores.TryGetValue(type, out list) || list.Count == 0)
            {
                receiveCode = EMPTYDATA; receiveString = "no data";
                throw new InvalidOperationException("empty data");
            }
            receiveCode = OK;
            return list.OrderByDescending(s => int.Parse(s[1])).ToList();
        }

        public Record[] GetScoreListForUnity(int type, int number)
        {
            return Board(type).Take(number).Select(s => new Record(s)).ToArray();
        }

        /// <summary>The last added player's rank (from 1) and score on the board.</summary>
        public string[] GetRankAndScore(int type)
        {
            var last = scores.ContainsKey(type) ? scores[type].LastOrDefault() : null;
            var board = Board(type);
            return new[] { (board.IndexOf(board.First(s => s == last)) + 1).ToString(), last[1] };
        }

        public bool RecordPayInfo(int fee)
        {
            if (!started) return false;
            payRecords.Add(fee);
            return true;
        }

        public class Record
        {
            readonly string[] data;
            public Record(string[] data) { this.data = data; }
            public string[] getArray() { return data; }
        }
    }
}
