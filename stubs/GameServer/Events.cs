// Stand-in for the game server's daily and event commands: sign-in, red bags, notices, recall, surveys, app reviews, reports.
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
        readonly Dictionary<ulong, DateTime> joined = new Dictionary<ulong, DateTime>();
        readonly Dictionary<ulong, HashSet<DateTime>> signed = new Dictionary<ulong, HashSet<DateTime>>();
        readonly HashSet<string> signRewards = new HashSet<string>();
        readonly List<RedBag> redBags = new List<RedBag>();
        readonly Dictionary<ulong, DateTime> redBagSent = new Dictionary<ulong, DateTime>();
        readonly HashSet<string> reports = new HashSet<string>();
        readonly List<KeyValuePair<ulong, int>> reportsUntold = new List<KeyValuePair<ulong, int>>(); // reported player, class
        readonly List<string[]> notices = new List<string[]>();
        readonly Dictionary<int, string> systemNotices = new Dictionary<int, string>();
        readonly HashSet<ulong> lapsed = new HashSet<ulong>();
        readonly HashSet<ulong> back = new HashSet<ulong>();
        readonly Dictionary<ulong, ulong> recalledBy = new Dictionary<ulong, ulong>(); // back player -> who called it (0 none)
        readonly HashSet<ulong> recallViewed = new HashSet<ulong>();
        readonly HashSet<string> recallRewards = new HashSet<string>();
        readonly Dictionary<ulong, string> surveyCodes = new Dictionary<ulong, string>();
        readonly HashSet<ulong> surveyDeclined = new HashSet<ulong>();
        readonly Dictionary<ulong, string> comments = new Dictionary<ulong, string>();

        // The recall event's end; its reward for each lapsed player back by one's call.
        public DateTimeOffset RecallEnd = DateTimeOffset.UtcNow.AddDays(14);
        const int RecallMoney = 50;

        // The money that make-up sign-ins take and red bags give: the player's gold (Shop.cs keeps the purse).
        public int Money(ulong id)
        {
            return (int)PurseOf(id).Money;
        }

        // The first day the sign-in calendar counts for the account (its first sight, unless set).
        public void Joined(ulong id, DateTime day)
        {
            lock (sync) { joined[id] = day.Date; }
        }

        // A pop notice of the served notice file, in order (UICenter.LoadingNotice, NoticeConfig).
        public void AddNotice(string name, string text, string img = "", bool showTime = false)
        {
            lock (sync) { notices.Add(new[] { name, text, img, showTime ? "1" : "0" }); }
        }

        // An account away long enough that its friends may call it back; its next recall request shows it back.
        public void Lapsed(ulong id)
        {
            lock (sync) { lapsed.Add(id); }
        }

        // The survey code an account got for its answers (null before).
        public string SurveyCode(ulong id)
        {
            lock (sync) { string c; return surveyCodes.TryGetValue(id, out c) ? c : null; }
        }

        // The answer an account gave to the app-review pop (AppraisePopUIPanel, MSG_ADD_COMMENTS "t"; null before).
        public string Comment(ulong id)
        {
            lock (sync) { string t; return comments.TryGetValue(id, out t) ? t : null; }
        }

        // The text of a system notice by its version (ChatUtils.LoadingSysNotice), for notices shown in the system chat.
        public void AddSystemNotice(int version, string text)
        {
            lock (sync) { systemNotices[version] = text; }
        }

        // MSG_TEAM_SEND_NOTICE to every player on the team server: a marquee (SeverNoticeMessage shows the notice
        // file's third notice) for the seconds given, or an item of the system chat (the system notice of textVer).
        public void SendNotice(NoticeShowType type, ulong noticeId, int textVer, double seconds)
        {
            var notice = new RetSendNotice { MsgType = type, NoticeId = noticeId, TextVer = textVer, LastTm = seconds };
            foreach (ulong id in AccountIds())
            {
                Team.Push(id, NetCmd.MSG_TEAM_SEND_NOTICE, notice);
            }
        }

        // MSG_TEAM_STOP_NOTICE to every player on the team server: the notice sent under that id is withdrawn.
        public void StopNotice(NoticeShowType type, ulong noticeId)
        {
            foreach (ulong id in AccountIds())
            {
                Team.Push(id, NetCmd.MSG_TEAM_STOP_NOTICE, new RetStopNotice { MsgType = type, NoticeId = noticeId });
            }
        }

        List<ulong> AccountIds()
        {
            lock (sync) { return accounts.Keys.ToList(); }
        }

        // "/notice/Notice_<language>.xml": the notices for every language; "/notice/System/<version>_<language>.xml":
        // a system notice's text.
        HttpResponse Notices(HttpRequest req)
        {
            string text;
            if (req.Path.StartsWith("/notice/System/") && req.Path.EndsWith(".xml"))
            {
                int version;
                int.TryParse(req.Path.Substring(15).Split('_')[0], out version);
                lock (sync) { return systemNotices.TryGetValue(version, out text) ? HttpResponse.Text(text) : null; }
            }
            if (!req.Path.StartsWith("/notice/Notice_") || !req.Path.EndsWith(".xml"))
            {
                return null;
            }
            lock (sync)
            {
                var root = new XmlDocument().CreateElement("Config");
                for (int i = 0; i < notices.Count; i++)
                {
                    XmlElement x = root.OwnerDocument.CreateElement("x");
                    x.SetAttribute("Id", (i + 1).ToString());
                    x.SetAttribute("Name", notices[i][0]);
                    x.SetAttribute("Text", notices[i][1]);
                    x.SetAttribute("Img", notices[i][2]);
                    x.SetAttribute("ShowTime", notices[i][3]);
                    root.AppendChild(x);
                }
                return HttpResponse.Text(root.OuterXml);
            }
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
                case NetCmd.MSG_RET_REPORT:
                case NetCmd.MSG_RET_RECALL_LIST:
                case NetCmd.MSG_VIEW_RECALL_LIST:
                case NetCmd.MSG_SET_RECALL_USER:
                case NetCmd.MSG_RET_RECALL_REWARD:
                case NetCmd.MSG_PBESURVEY_GET:
                case NetCmd.MSG_PBESURVEY_REWARDED:
                case NetCmd.MSG_PBESURVEY_SURVEY:
                case NetCmd.MSG_PBESURVEY_CODE:
                case NetCmd.MSG_ADD_COMMENTS:
                    return self == null ? Error(NetCmd.MSG_ERROR_ERROR_BAD_DEVID) : AnswerSignin(cmd, args, self) ?? AnswerRedBag(cmd, args, self) ?? AnswerReport(cmd, args, self)
                        ?? AnswerRecall(cmd, args, self) ?? AnswerSurvey(cmd, args, self);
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
                    PurseOf(self.Id).Money = (uint)(Money(self.Id) - cost);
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
                    // RightButtonPanel's red-bag button: bags not taken yet, or one to send today (to the player's fans).
                    var mine = redBags.Where(b => b.To == self.Id && b.State < 2).ToList();
                    return Reply(new RetCheckRedEnvelope { HaveEnv = mine.Count > 0 || canSend && self.Fans.Count > 0, UNum = mine.Count(b => b.State == 0) });
                case NetCmd.MSG_RET_REDENVELOPE_LIST:
                    var list = new RetRedEnvelopeList { CanSendEnv = canSend, OpenNum = (uint)taken };
                    if (canSend && self.Fans.Count > 0)
                    {
                        // The system's bag (FromId 0, the client's NpcID, already taken): its page's send button opens
                        // the send page.
                        list.RedEnvs.Add(new RetRedEnvelopeList.RedEnvNode { State = 2 });
                    }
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
                    PurseOf(self.Id).Money = (uint)(Money(self.Id) + bag.EMoney);
                    return Reply(new RetGetRedEnvelope { EMoney = bag.EMoney });
            }
            return null;
        }

        // A report of a photo, leave message or player ("class", "rid") is filed once by each reporter; the one it is
        // about is told of it once (SnsUserInfo.IsReportMsg, then MSG_RET_REPORT; BeJuBaoTips).
        HttpResponse AnswerReport(int cmd, Dictionary<string, string> args, Account self)
        {
            int kind;
            int.TryParse(Arg(args, "class"), out kind);
            string key = self.Id + "/" + kind + "/" + Arg(args, "rid");
            switch (cmd)
            {
                case NetCmd.MSG_ISREPORTED:
                    return Reply(new IsReportMsg { Ret = reports.Contains(key) });
                case NetCmd.MSG_ADD_REPORT:
                    if (!reports.Add(key))
                    {
                        return Error(Refused);
                    }
                    ulong about = ReportedOwner(kind, Arg(args, "rid"));
                    if (about != 0)
                    {
                        reportsUntold.Add(new KeyValuePair<ulong, int>(about, kind));
                    }
                    return Reply(null);
                case NetCmd.MSG_RET_REPORT:
                    var told = new RetReportMsgList();
                    foreach (var r in reportsUntold.Where(r => r.Key == self.Id))
                    {
                        told.Data.Add(new RetReportMsgList.ReportMsg { RClass = r.Value });
                    }
                    reportsUntold.RemoveAll(r => r.Key == self.Id);
                    return Reply(told);
            }
            return null;
        }

        bool Reported(ulong id)
        {
            return reportsUntold.Any(r => r.Key == id);
        }

        // Whose photo (1), leave message (2) or self (3) a report is about; 0 unknown.
        ulong ReportedOwner(int kind, string rid)
        {
            ulong id;
            switch (kind)
            {
                case 1:
                    return photos.Where(p => p.Id == rid).Select(p => p.Owner).FirstOrDefault();
                case 2:
                    return messages.Where(m => m.MId == rid).Select(m => m.UId).FirstOrDefault();
                case 3:
                    return ulong.TryParse(rid, out id) && accounts.ContainsKey(id) ? id : 0;
            }
            return 0;
        }

        // Recall: one's relations that are lapsed, each with its state: 0 away, 1 away and seen in the list, 2 back,
        // 3 back and naming one as its caller (reward to take), 4 reward taken. A player back names its caller once
        // among its relations still playing (Calleds).
        HttpResponse AnswerRecall(int cmd, Dictionary<string, string> args, Account self)
        {
            if (lapsed.Remove(self.Id))
            {
                back.Add(self.Id);
            }
            ulong u;
            ulong.TryParse(Arg(args, "u"), out u);
            var friends = self.Follows.Union(self.Fans).ToList();
            switch (cmd)
            {
                case NetCmd.MSG_RET_RECALL_LIST:
                    var list = new RetRecallList { EndTime = Math.Max(0, (RecallEnd - Now).TotalSeconds) };
                    foreach (ulong f in friends.Where(f => lapsed.Contains(f) || back.Contains(f)))
                    {
                        ulong by;
                        int state = lapsed.Contains(f) ? (recallViewed.Contains(self.Id) ? 1 : 0) : !recalledBy.TryGetValue(f, out by) || by != self.Id ? 2 : recallRewards.Contains(self.Id + "/" + f) ? 4 : 3;
                        list.Users.Add(new RetRecallList.RecallUser { CallType = state });
                    }
                    if (back.Contains(self.Id) && !recalledBy.ContainsKey(self.Id))
                    {
                        foreach (Account a in friends.Where(f => !lapsed.Contains(f)).Select(f => accounts[f]))
                        {
                            list.Calleds.Add(new RetRecallList.RecalledUser { Id = a.Id, Account = a.Name });
                        }
                    }
                    return Reply(list);
                case NetCmd.MSG_VIEW_RECALL_LIST:
                    recallViewed.Add(self.Id);
                    return Reply(null);
                case NetCmd.MSG_SET_RECALL_USER:
                    if (!back.Contains(self.Id) || recalledBy.ContainsKey(self.Id) || (u != 0 && (!friends.Contains(u) || lapsed.Contains(u))))
                    {
                        return Error(Refused);
                    }
                    recalledBy[self.Id] = u;
                    return Reply(null);
                case NetCmd.MSG_RET_RECALL_REWARD:
                    ulong caller;
                    if (!recalledBy.TryGetValue(u, out caller) || caller != self.Id || !recallRewards.Add(self.Id + "/" + u))
                    {
                        return Error(Refused);
                    }
                    PurseOf(self.Id).Money = (uint)(Money(self.Id) + RecallMoney);
                    return Reply(new RetRecallReward());
            }
            return null;
        }

        // Survey (WenJuanConfig): while the table lists questions, offered to every account (Right 1) until declined (0) or
        // answered (2, with a code); none without questions (0). The app-review answer is kept as it comes.
        // An answer is one part a question, "|"-separated, of choices "i*j" counted from 1; a single-choice question
        // (option 0) takes one.
        HttpResponse AnswerSurvey(int cmd, Dictionary<string, string> args, Account self)
        {
            bool answered = surveyCodes.ContainsKey(self.Id);
            switch (cmd)
            {
                case NetCmd.MSG_PBESURVEY_GET:
                    bool open = Table("WenJuanConfig").SelectSingleNode("x") != null;
                    return Reply(new UserPbeRight { Right = answered ? 2u : surveyDeclined.Contains(self.Id) || !open ? 0u : 1u });
                case NetCmd.MSG_PBESURVEY_REWARDED:
                    if (Arg(args, "r") == "1" && !answered)
                    {
                        surveyDeclined.Add(self.Id);
                    }
                    return Reply(null);
                case NetCmd.MSG_PBESURVEY_SURVEY:
                    var questions = Table("WenJuanConfig").ChildNodes.OfType<XmlElement>().ToList();
                    string[] parts = Arg(args, "answer").Split('|');
                    bool valid = parts.Length == questions.Count && parts.Select((p, i) =>
                    {
                        int n = questions[i].GetAttribute("answer").Split('|').Length, c;
                        string[] picks = p.Split('*');
                        return (picks.Length == 1 || questions[i].GetAttribute("option") != "0") && picks.Distinct().Count() == picks.Length
                            && picks.All(x => int.TryParse(x, out c) && c >= 1 && c <= n);
                    }).All(ok => ok);
                    if (answered || !valid)
                    {
                        return Error(Refused);
                    }
                    surveyCodes[self.Id] = "PBE" + self.Id + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
                    return Reply(null);
                case NetCmd.MSG_ADD_COMMENTS:
                    comments[self.Id] = Arg(args, "t");
                    return Reply(null);
                case NetCmd.MSG_PBESURVEY_CODE:
                    return answered ? Reply(new PbeCode { Code = surveyCodes[self.Id] }) : Error(Refused);
            }
            return null;
        }
    }
}