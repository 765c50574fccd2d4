// Stand-in for the game server's daily and event commands: sign-in, red bags, notices, recall, surveys, reports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        const int StartMoney = 1000;
        const int RedBagMoney = 10;
        // A repeat (signed, collected, sent, got, reported already) or a day or bag not allowed: "try again later".
        const int Refused = NetCmd.MSG_ERROR_ERROR_TRY_TOO_MANY;
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 8, 0, 0); // the client reads times in UTC+8

        class RedBag
        {
            public string Id;
            public Account From;
            public ulong To;
            public string Text;
            public int State; // 0 sealed, 1 scratched, 2 taken
            public int EMoney;
            public DateTime Taken;
        }

        readonly Dictionary<ulong, int> money = new Dictionary<ulong, int>();
        readonly Dictionary<ulong, DateTime> joined = new Dictionary<ulong, DateTime>();
        readonly Dictionary<ulong, HashSet<DateTime>> signed = new Dictionary<ulong, HashSet<DateTime>>();
        readonly HashSet<string> signRewards = new HashSet<string>();
        readonly List<RedBag> redBags = new List<RedBag>();
        readonly Dictionary<ulong, DateTime> redBagSent = new Dictionary<ulong, DateTime>();
        readonly HashSet<string> reports = new HashSet<string>();

        // The money that make-up sign-ins take and red bags give.
        public int Money(ulong id)
        {
            lock (sync) { int m; return money.TryGetValue(id, out m) ? m : StartMoney; }
        }

        // The first day the sign-in calendar counts for the account (its first sight, unless set).
        public void Joined(ulong id, DateTime day)
        {
            lock (sync) { joined[id] = day.Date; }
        }

        DateTime Today
        {
            get { return Now.UtcDateTime.AddHours(8).Date; }
        }

        // The tables the resource server serves next to the program (res/common/config).
        static XmlElement Table(string name)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(AppContext.BaseDirectory, "res", "common", "config", name + ".xml"));
            return doc.DocumentElement;
        }

        static XmlElement CheckinMonth(DateTime day)
        {
            return Table("CheckinConfig").SelectSingleNode("*[@year='" + day.Year + "']/*[@month='" + day.Month + "']") as XmlElement;
        }

        // The day's normal reward, if the table has the day.
        static void AddReward(List<ObjNode> objs, DateTime day)
        {
            XmlElement month = CheckinMonth(day);
            if (month != null && month.ChildNodes.Count >= day.Day)
            {
                string[] pair = ((XmlElement)month.ChildNodes[day.Day - 1]).GetAttribute("normalrewards").Split(':');
                objs.Add(new ObjNode { Id = uint.Parse(pair[0]), Num = uint.Parse(pair[1]) });
            }
        }

        // A day of the last twelve months by its month and day.
        DateTime? AskedDay(string monthText, string dayText)
        {
            int month, day;
            if (!int.TryParse(monthText, out month) || month < 1 || month > 12)
            {
                return null;
            }
            int year = month > Today.Month ? Today.Year - 1 : Today.Year;
            int.TryParse(dayText, out day);
            return day >= 1 && day <= DateTime.DaysInMonth(year, month) ? new DateTime(year, month, day) : (DateTime?)null;
        }

        HashSet<DateTime> Signed(Account a)
        {
            HashSet<DateTime> days;
            if (!signed.TryGetValue(a.Id, out days))
            {
                signed[a.Id] = days = new HashSet<DateTime>();
            }
            if (!joined.ContainsKey(a.Id))
            {
                joined[a.Id] = Today;
            }
            return days;
        }

        // A past day that a make-up sign-in may fill: not before the account's first day, at most 30 days back.
        bool Leak(Account a, DateTime day)
        {
            return day < Today && day >= joined[a.Id] && (Today - day).Days <= 30 && !signed[a.Id].Contains(day);
        }

        HttpResponse AnswerEvents(int cmd, Dictionary<string, string> args, Account self)
        {
            switch (cmd)
            {
                case NetCmd.MSG_GET_SIGNIN_DAYS:
                case NetCmd.MSG_ADD_SIGNIN:
                case NetCmd.MSG_ADD_SIGNIN_ADB:
                case NetCmd.MSG_RECV_SREWARD:
                case NetCmd.MSG_RET_CHECK_REDENVELOPE:
                case NetCmd.MSG_RET_REDENVELOPE_LIST:
                case NetCmd.MSG_SEND_REDENVELOPE:
                case NetCmd.MSG_OPEN_REDENVELOPE:
                case NetCmd.MSG_GET_REDENVELOPE:
                case NetCmd.MSG_ISREPORTED:
                case NetCmd.MSG_ADD_REPORT:
                    return self == null ? Error(NetCmd.MSG_ERROR_ERROR_BAD_DEVID) : AnswerSignin(cmd, args, self) ?? AnswerRedBag(cmd, args, self) ?? AnswerReport(cmd, args, self);
            }
            return null;
        }

        HttpResponse AnswerSignin(int cmd, Dictionary<string, string> args, Account self)
        {
            HashSet<DateTime> days;
            DateTime? asked;
            switch (cmd)
            {
                case NetCmd.MSG_GET_SIGNIN_DAYS:
                    days = Signed(self);
                    int year, month;
                    int.TryParse(Arg(args, "year"), out year);
                    int.TryParse(Arg(args, "month"), out month);
                    if (year < 1 || month < 1 || month > 12)
                    {
                        return Error(Refused);
                    }
                    var info = new SigninInfo { FirstTime = (int)(joined[self.Id] - Epoch).TotalSeconds };
                    for (int d = 1; d <= DateTime.DaysInMonth(year, month); d++)
                    {
                        DateTime day = new DateTime(year, month, d);
                        info.CurDays.Add(days.Contains(day) ? 1 : 0);
                        info.SigninNum += days.Contains(day) ? 1 : 0;
                        info.LeakNum += Leak(self, day) ? 1 : 0;
                    }
                    info.Day7Award = signRewards.Contains(self.Id + "/" + year + "/" + month + "/7");
                    info.Day14Award = signRewards.Contains(self.Id + "/" + year + "/" + month + "/14");
                    info.Day28Award = signRewards.Contains(self.Id + "/" + year + "/" + month + "/28");
                    return Reply(info);
                case NetCmd.MSG_ADD_SIGNIN:
                    days = Signed(self);
                    asked = AskedDay(Arg(args, "month"), Arg(args, "day"));
                    if (asked != Today || days.Contains(Today))
                    {
                        return Error(Refused);
                    }
                    days.Add(Today);
                    var one = new RetAddSignin();
                    AddReward(one.Objs, Today);
                    return Reply(one);
                case NetCmd.MSG_ADD_SIGNIN_ADB:
                    // Every unsigned day from the one asked up to yesterday, at the table's price a day.
                    days = Signed(self);
                    asked = AskedDay(Arg(args, "month"), Arg(args, "day"));
                    List<DateTime> fill = new List<DateTime>();
                    for (DateTime day = asked ?? Today; day < Today; day = day.AddDays(1))
                    {
                        if (Leak(self, day))
                        {
                            fill.Add(day);
                        }
                    }
                    int cost = fill.Count * int.Parse(Table("CheckinConfig").GetAttribute("mnum"));
                    if (fill.Count == 0 || Money(self.Id) < cost)
                    {
                        return Error(Refused);
                    }
                    money[self.Id] = Money(self.Id) - cost;
                    var made = new RetAddSignins();
                    foreach (DateTime day in fill)
                    {
                        days.Add(day);
                        AddReward(made.Objs, day);
                    }
                    return Reply(made);
                case NetCmd.MSG_RECV_SREWARD:
                    // The 7/14/28-day reward of a month ("day"), once, when that many days of it are signed.
                    days = Signed(self);
                    int need;
                    asked = AskedDay(Arg(args, "month"), "1");
                    int.TryParse(Arg(args, "day"), out need);
                    string key = asked == null ? null : self.Id + "/" + asked.Value.Year + "/" + asked.Value.Month + "/" + need;
                    if (key == null || (need != 7 && need != 14 && need != 28) || days.Count(d => d.Year == asked.Value.Year && d.Month == asked.Value.Month) < need || !signRewards.Add(key))
                    {
                        return Error(Refused);
                    }
                    return Reply(new RetRecvSReward());
            }
            return null;
        }

        // A red bag sent goes to each of the sender's fans, once a day; a fan scratches it open and takes its money.
        HttpResponse AnswerRedBag(int cmd, Dictionary<string, string> args, Account self)
        {
            RedBag bag = redBags.FirstOrDefault(b => b.To == self.Id && b.Id == Arg(args, "rid"));
            int taken = redBags.Count(b => b.To == self.Id && b.State == 2 && b.Taken == Today);
            DateTime sent;
            bool canSend = !redBagSent.TryGetValue(self.Id, out sent) || sent != Today;
            switch (cmd)
            {
                case NetCmd.MSG_RET_CHECK_REDENVELOPE:
                    var mine = redBags.Where(b => b.To == self.Id && b.State < 2).ToList();
                    return Reply(new RetCheckRedEnvelope { HaveEnv = mine.Count > 0, UNum = mine.Count(b => b.State == 0) });
                case NetCmd.MSG_RET_REDENVELOPE_LIST:
                    var list = new RetRedEnvelopeList { CanSendEnv = canSend, OpenNum = (uint)taken };
                    foreach (RedBag b in redBags.Where(b => b.To == self.Id))
                    {
                        list.RedEnvs.Add(new RetRedEnvelopeList.RedEnvNode
                        {
                            Id = b.Id, FromId = b.From.Id, Account = b.From.Name, Text = b.Text, State = b.State, EMoney = b.EMoney,
                            FState = self.Follows.Contains(b.From.Id) ? 1 : 0
                        });
                    }
                    return Reply(list);
                case NetCmd.MSG_SEND_REDENVELOPE:
                    if (!canSend || self.Fans.Count == 0)
                    {
                        return Error(Refused);
                    }
                    redBagSent[self.Id] = Today;
                    foreach (ulong fan in self.Fans)
                    {
                        redBags.Add(new RedBag { Id = "rb" + (redBags.Count + 1), From = self, To = fan, Text = Arg(args, "text") });
                    }
                    return Reply(null);
                case NetCmd.MSG_OPEN_REDENVELOPE:
                    if (bag == null || bag.State != 0)
                    {
                        return Error(Refused);
                    }
                    bag.State = 1;
                    return Reply(null);
                case NetCmd.MSG_GET_REDENVELOPE:
                    int max;
                    XmlNode limit = Table("GameConfig").SelectSingleNode("*[@Name='MaxOpenRedBagCountByDay']/@Key");
                    if (bag == null || bag.State == 2 || taken >= (limit != null && int.TryParse(limit.Value, out max) ? max : 3))
                    {
                        return Error(Refused);
                    }
                    bag.State = 2;
                    bag.Taken = Today;
                    bag.EMoney = RedBagMoney;
                    money[self.Id] = Money(self.Id) + bag.EMoney;
                    return Reply(new RetGetRedEnvelope { EMoney = bag.EMoney });
            }
            return null;
        }

        // A report of a photo, danmu or player ("class", "rid") is filed once by each reporter.
        HttpResponse AnswerReport(int cmd, Dictionary<string, string> args, Account self)
        {
            string key = self.Id + "/" + Arg(args, "class") + "/" + Arg(args, "rid");
            switch (cmd)
            {
                case NetCmd.MSG_ISREPORTED:
                    return Reply(new IsReportMsg { Ret = reports.Contains(key) });
                case NetCmd.MSG_ADD_REPORT:
                    return reports.Add(key) ? Reply(null) : Error(Refused);
            }
            return null;
        }
    }
}
