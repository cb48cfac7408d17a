// Stand-in for the game server (SmartFoxServer 2X with the game's zone extension), written for this
// project and run in process. It answers each request from the request and from what it holds in
// memory: players, chips, cash game plans, tournaments, rooms, draws, prizes and transactions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X.Server
{
    public class GameServer
    {
        public static GameServer Instance;
        public const int Port = 9933;
        public const int StartChips = 1000;
        public const float DrawSeconds = 3f;
        public static readonly string[] Prizes = { "ff", "tl", "ml", "bl", "fc", "fh" };
        private static readonly string[] PrizeNames = { "Early Five", "Top Line", "Middle Line", "Bottom Line", "Four Corner", "Full House" };
        private static readonly int[] PrizeShares = { 10, 15, 15, 15, 15, 30 };

        public class Score
        {
            public int[] prizes = new int[6];
            public int played, won, chips;
        }

        public class Player
        {
            public string user_id, fbid, name, pic;
            public int chips;
            public Score cash = new Score(), tournament = new Score();
            public List<Transaction> transactions = new List<Transaction>();
        }

        public class Transaction
        {
            public DateTime date;
            public string text;
            public int chips;
        }

        public class Seat
        {
            public Player player;
            public int tickets;
        }

        /// <summary>A cash game plan or a tournament: its next game fills up with seats, then opens as a room.</summary>
        public class Plan
        {
            public string p_id;
            public int bet, seats, round = 1;
            public bool tournament;
            public List<Seat> waiting = new List<Seat>();
        }

        public class Room
        {
            public string gid;
            public Plan plan;
            public List<Seat> seats = new List<Seat>();
            public List<Player> present = new List<Player>();
            public List<int> drawn = new List<int>();
            public Dictionary<string, Player> winners = new Dictionary<string, Player>();
            public bool drawing, over;
            public float nextDraw;
        }

        public class ChipPlan
        {
            public string p_id, price;
            public int chips;
        }

        public readonly List<Player> players = new List<Player>();
        public readonly List<Plan> plans = new List<Plan>
        {
            new Plan { p_id = "1", bet = 50, seats = 1 },
            new Plan { p_id = "2", bet = 100, seats = 3 },
            new Plan { p_id = "3", bet = 100, seats = 1, tournament = true },
            new Plan { p_id = "4", bet = 200, seats = 4, tournament = true },
        };
        public readonly List<ChipPlan> chipPlans = new List<ChipPlan>
        {
            new ChipPlan { p_id = "chips_500", chips = 500, price = "0.99" },
            new ChipPlan { p_id = "chips_1200", chips = 1200, price = "1.99" },
            new ChipPlan { p_id = "chips_3000", chips = 3000, price = "3.99" },
        };
        public readonly List<Room> rooms = new List<Room>();
        private readonly Dictionary<SmartFox, Player> sessions = new Dictionary<SmartFox, Player>();
        private readonly Random random = new Random();
        private float now;

        public void Disconnect(SmartFox client)
        {
            sessions.Remove(client);
        }

        public void Handle(SmartFox client, IRequest request)
        {
            if (request is LoginRequest)
            {
                // Every login is accepted here, whatever the zone, and the LOGIN event carries the
                // user name string as "user". SmartFoxServer 2X answers an unknown zone with
                // LOGIN_ERROR and passes a User object as "user".
                client.Receive(SFSEvent.LOGIN, "user", ((LoginRequest)request).UserName);
            }
            else if (request is LogoutRequest)
            {
                sessions.Remove(client);
                client.Receive(SFSEvent.LOGOUT, "success", true);
            }
            else
            {
                ExtensionRequest ext = (ExtensionRequest)request;
                SFSObject answer = Answer(client, ext.ExtCmd, ext.Params);
                if (answer != null)
                {
                    Send(client, ext.ExtCmd, answer);
                }
            }
        }

        private static void Send(SmartFox client, string cmd, SFSObject data)
        {
            client.Receive(SFSEvent.EXTENSION_RESPONSE, "cmd", cmd, "params", data);
        }

        private static SFSObject Error(string text)
        {
            SFSObject answer = new SFSObject();
            answer.PutUtfString("error", text);
            return answer;
        }

        private SFSObject Answer(SmartFox client, string cmd, SFSObject data)
        {
            Player me;
            if (cmd == "signup")
            {
                me = players.FirstOrDefault(p => p.fbid == data.GetUtfString("fbid"));
                if (me == null)
                {
                    me = new Player { user_id = "" + (players.Count + 1), fbid = data.GetUtfString("fbid"), chips = StartChips };
                    players.Add(me);
                }
                me.name = data.GetUtfString("first_name");
                me.pic = data.GetUtfString("profile_pic");
                sessions[client] = me;
                SFSObject answer = Chips(me);
                answer.PutUtfString("user_id", me.user_id);
                answer.PutUtfString("wds", "true");
                return answer;
            }
            if (!sessions.TryGetValue(client, out me))
            {
                return Error("Please sign in first");
            }
            string kind = data.GetUtfString("kind");
            Plan plan = plans.FirstOrDefault(p => p.p_id == data.GetUtfString("p_id") && p.tournament == (kind == "tournament"));
            Room room = rooms.FirstOrDefault(r => r.gid == data.GetUtfString("g_id"));
            switch (cmd)
            {
                case "chips": return Chips(me);
                case "list": return List(me, kind == "tournament");
                case "join": return Join(me, plan, data.GetInt("tickets"));
                case "unjoin": return Unjoin(me, plan);
                case "enter": return Enter(me, room);
                case "gamedata":
                    if (room == null || !room.present.Contains(me))
                    {
                        return Error("No such game");
                    }
                    if (!room.drawing)
                    {
                        room.drawing = true;
                        room.nextDraw = now + DrawSeconds;
                    }
                    return data;
                case "userlist": return UserList(room);
                case "claim": return Claim(me, room, data.GetUtfString("type"));
                case "exit":
                    if (room != null)
                    {
                        room.present.Remove(me);
                        room.drawing = room.drawing && room.present.Count > 0;
                    }
                    return null;
                case "chipplans": return ChipPlans();
                case "buychips": return BuyChips(me, chipPlans.FirstOrDefault(c => c.p_id == data.GetUtfString("p_id")));
                case "withdraw": return Withdraw(me, data.GetUtfString("id"), data.GetUtfString("type"), data.GetInt("chips"));
                case "scores": return Scores(me, kind);
                case "transactions": return Transactions(me, data.GetUtfString("start"), data.GetUtfString("end"));
            }
            return Error("Unknown command " + cmd);
        }

        private static SFSObject Chips(Player me)
        {
            SFSObject answer = new SFSObject();
            answer.PutInt("chips", me.chips);
            return answer;
        }

        private static void Move(Player me, int chips, string text)
        {
            me.chips += chips;
            me.transactions.Add(new Transaction { date = DateTime.Now, text = text, chips = chips });
        }

        /// <summary>The player's open game of a plan: a room not over in which the player has a seat.</summary>
        private Room OpenRoom(Player me, Plan plan)
        {
            return rooms.FirstOrDefault(r => r.plan == plan && !r.over && r.seats.Any(s => s.player == me));
        }

        private SFSObject List(Player me, bool tournament)
        {
            SFSArray list = new SFSArray();
            foreach (Plan plan in plans.Where(p => p.tournament == tournament))
            {
                Room room = OpenRoom(me, plan);
                SFSObject item = new SFSObject();
                item.PutUtfString("p_id", plan.p_id);
                item.PutInt("gbet", plan.bet);
                item.PutInt("cgtot_users", plan.waiting.Count);
                item.PutInt("cgmplayer", plan.seats);
                item.PutInt("cground", plan.round);
                item.PutInt("ujs", plan.waiting.Any(s => s.player == me) ? 1 : 0);
                item.PutInt("ugs", room != null ? 1 : 0);
                item.PutUtfString("gid", room != null ? room.gid : "");
                item.PutUtfString("ticketno", room != null ? "" + room.seats.First(s => s.player == me).tickets : "");
                list.AddSFSObject(item);
            }
            SFSObject answer = new SFSObject();
            answer.PutUtfString("kind", tournament ? "tournament" : "cash");
            answer.PutSFSArray("games", list);
            return answer;
        }

        private SFSObject Join(Player me, Plan plan, int tickets)
        {
            if (plan == null)
            {
                return Error("No such game");
            }
            if (plan.waiting.Any(s => s.player == me))
            {
                return Error("Already joined");
            }
            if (tickets < 1 || tickets > 3)
            {
                return Error("Choose 1 to 3 tickets");
            }
            if (plan.bet * tickets > me.chips)
            {
                return Error("Insufficent Chips");
            }
            Move(me, -plan.bet * tickets, (plan.tournament ? "Joined tournament " : "Joined cash game ") + plan.p_id);
            plan.waiting.Add(new Seat { player = me, tickets = tickets });
            if (plan.waiting.Count == plan.seats)
            {
                Room room = new Room { gid = "g" + (rooms.Count + 1), plan = plan };
                room.seats.AddRange(plan.waiting);
                rooms.Add(room);
                plan.waiting.Clear();
                plan.round++;
            }
            SFSObject answer = Chips(me);
            answer.PutUtfString("p_id", plan.p_id);
            return answer;
        }

        private SFSObject Unjoin(Player me, Plan plan)
        {
            Seat seat = plan == null ? null : plan.waiting.FirstOrDefault(s => s.player == me);
            if (seat == null)
            {
                return Error("The game has already started");
            }
            plan.waiting.Remove(seat);
            Move(me, plan.bet * seat.tickets, (plan.tournament ? "Left tournament " : "Left cash game ") + plan.p_id);
            SFSObject answer = Chips(me);
            answer.PutUtfString("p_id", plan.p_id);
            return answer;
        }

        private static SFSObject Enter(Player me, Room room)
        {
            if (room == null || room.over || !room.seats.Any(s => s.player == me))
            {
                return Error("No such game");
            }
            if (!room.present.Contains(me))
            {
                room.present.Add(me);
            }
            SFSObject answer = new SFSObject();
            answer.PutUtfString("g_id", room.gid);
            return answer;
        }

        private static SFSObject UserList(Room room)
        {
            if (room == null)
            {
                return Error("No such game");
            }
            SFSArray list = new SFSArray();
            foreach (Seat seat in room.seats)
            {
                SFSObject item = new SFSObject();
                item.PutUtfString("user_id", seat.player.user_id);
                item.PutUtfString("name", seat.player.name);
                item.PutUtfString("pic", seat.player.pic);
                item.PutUtfString("tickets", "" + seat.tickets);
                list.AddSFSObject(item);
            }
            SFSObject answer = new SFSObject();
            answer.PutSFSArray("users", list);
            return answer;
        }

        /// <summary>The first claim of each prize in a room wins it; the answer goes to everyone in the room.</summary>
        private SFSObject Claim(Player me, Room room, string type)
        {
            int prize = Array.IndexOf(Prizes, type);
            if (room == null || room.over || prize < 0)
            {
                return Error("No such game");
            }
            SFSObject answer = new SFSObject();
            answer.PutUtfString("type", type);
            if (room.winners.ContainsKey(type))
            {
                answer.PutUtfString("error", PrizeNames[prize] + " is already won by " + room.winners[type].name);
                return answer;
            }
            room.winners[type] = me;
            int pot = room.plan.bet * room.seats.Sum(s => s.tickets);
            int chips = pot * PrizeShares[prize] / 100;
            Score score = room.plan.tournament ? me.tournament : me.cash;
            score.prizes[prize]++;
            score.chips += chips;
            Move(me, chips, PrizeNames[prize] + " won in " + room.gid);
            answer.PutUtfString("user_id", me.user_id);
            answer.PutUtfString("text", me.name + " won " + PrizeNames[prize] + " (" + chips + " chips)");
            answer.PutInt("chips", me.chips);
            Broadcast(room, "claim", answer);
            if (type == "fh")
            {
                End(room);
            }
            return null;
        }

        private void Broadcast(Room room, string cmd, SFSObject data)
        {
            foreach (KeyValuePair<SmartFox, Player> session in sessions.ToList())
            {
                if (room.present.Contains(session.Value))
                {
                    Send(session.Key, cmd, data);
                }
            }
        }

        /// <summary>Draws a new number every DrawSeconds in each room that has tickets and players.</summary>
        public void Tick(float time)
        {
            now = time;
            foreach (Room room in rooms.Where(r => r.drawing && !r.over).ToList())
            {
                while (room.drawing && !room.over && now >= room.nextDraw)
                {
                    int num;
                    do
                    {
                        num = random.Next(1, 91);
                    }
                    while (room.drawn.Contains(num));
                    room.drawn.Add(num);
                    room.nextDraw += DrawSeconds;
                    SFSObject draw = new SFSObject();
                    draw.PutInt("num", num);
                    Broadcast(room, "draw", draw);
                    if (room.drawn.Count == 90)
                    {
                        End(room);
                    }
                }
            }
        }

        /// <summary>Counts the game for every seat and sends the result: each player with the prizes won.</summary>
        private void End(Room room)
        {
            room.over = true;
            SFSArray result = new SFSArray();
            foreach (Seat seat in room.seats)
            {
                Score score = room.plan.tournament ? seat.player.tournament : seat.player.cash;
                score.played++;
                string won = string.Empty;
                for (int i = 0; i < Prizes.Length; i++)
                {
                    Player winner;
                    if (room.winners.TryGetValue(Prizes[i], out winner) && winner == seat.player)
                    {
                        won += PrizeNames[i] + " ";
                    }
                }
                if (won != string.Empty)
                {
                    score.won++;
                }
                SFSObject item = new SFSObject();
                item.PutUtfString("name", seat.player.name);
                item.PutUtfString("prizes", won);
                result.AddSFSObject(item);
            }
            SFSObject answer = new SFSObject();
            answer.PutSFSArray("players", result);
            Broadcast(room, "result", answer);
        }

        private SFSObject ChipPlans()
        {
            SFSArray list = new SFSArray();
            foreach (ChipPlan plan in chipPlans)
            {
                SFSObject item = new SFSObject();
                item.PutUtfString("p_id", plan.p_id);
                item.PutInt("chips", plan.chips);
                item.PutUtfString("price", plan.price);
                list.AddSFSObject(item);
            }
            SFSObject answer = new SFSObject();
            answer.PutSFSArray("plans", list);
            return answer;
        }

        /// <summary>Credits a plan the store has been paid for.</summary>
        private static SFSObject BuyChips(Player me, ChipPlan plan)
        {
            if (plan == null)
            {
                return Error("No such plan");
            }
            Move(me, plan.chips, "Bought " + plan.p_id);
            SFSObject answer = Chips(me);
            answer.PutUtfString("text", plan.chips + " chips added");
            return answer;
        }

        private static SFSObject Withdraw(Player me, string id, string type, int chips)
        {
            if (chips < 500)
            {
                return Error("Minimum amount must be 500");
            }
            if (chips > me.chips)
            {
                return Error("Insufficent Amount");
            }
            Move(me, -chips, "Withdrawal " + (type == "pp" ? "PayPal " : "Paytm ") + id);
            SFSObject answer = Chips(me);
            answer.PutUtfString("text", "Withdrawal of " + chips + " chips requested");
            return answer;
        }

        /// <summary>Scores of cash games, of tournaments, or of both ("user").</summary>
        private static SFSObject Scores(Player me, string kind)
        {
            List<Score> scores = new List<Score>();
            if (kind != "tournament")
            {
                scores.Add(me.cash);
            }
            if (kind != "cash")
            {
                scores.Add(me.tournament);
            }
            SFSObject answer = new SFSObject();
            answer.PutUtfString("kind", kind);
            for (int i = 0; i < Prizes.Length; i++)
            {
                answer.PutInt(Prizes[i], scores.Sum(s => s.prizes[i]));
            }
            int played = scores.Sum(s => s.played);
            int won = scores.Sum(s => s.won);
            answer.PutInt("played", played);
            answer.PutInt("won", won);
            answer.PutInt("chips", scores.Sum(s => s.chips));
            answer.PutInt("luck", played == 0 ? 0 : won * 100 / played);
            return answer;
        }

        /// <summary>All of the player's transactions for ("", ""), else those between the two dates.</summary>
        private static SFSObject Transactions(Player me, string start, string end)
        {
            IEnumerable<Transaction> found = me.transactions;
            if (start != string.Empty || end != string.Empty)
            {
                DateTime from = DateTime.ParseExact(start, "yyyy-M-d HH:mm:ss", CultureInfo.InvariantCulture);
                DateTime to = DateTime.ParseExact(end, "yyyy-M-d HH:mm:ss", CultureInfo.InvariantCulture);
                found = found.Where(t => t.date >= from && t.date <= to);
            }
            SFSArray list = new SFSArray();
            foreach (Transaction t in found)
            {
                SFSObject item = new SFSObject();
                item.PutUtfString("date", t.date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture));
                item.PutUtfString("text", t.text);
                item.PutInt("chips", t.chips);
                list.AddSFSObject(item);
            }
            SFSObject answer = new SFSObject();
            answer.PutSFSArray("transactions", list);
            return answer;
        }
    }
}
