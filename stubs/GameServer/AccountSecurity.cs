// Stand-in for the game server's account-security commands: phone binding, account name, password, profile info.
using System;
using System.Collections.Generic;
using System.Linq;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        // A code "sent" to a phone: made at random and kept for the account until used or replaced.
        class PhoneCode
        {
            public string Tel;
            public string Value;
        }

        static readonly Random random = new Random();
        readonly Dictionary<ulong, string> phones = new Dictionary<ulong, string>();
        readonly Dictionary<ulong, PhoneCode> codes = new Dictionary<ulong, PhoneCode>();
        readonly HashSet<ulong> telChecked = new HashSet<ulong>(); // bound phone confirmed for an account-name change
        readonly Dictionary<ulong, string> oldCodes = new Dictionary<ulong, string>(); // old phone confirmed for a phone change
        readonly Dictionary<ulong, DateTime> renamed = new Dictionary<ulong, DateTime>();
        readonly Dictionary<ulong, Dictionary<string, string>> filledInfo = new Dictionary<ulong, Dictionary<string, string>>();
        static readonly TimeSpan RenameWait = TimeSpan.FromDays(30);

        static readonly HashSet<int> sessionCommands = new HashSet<int>
        {
            NetCmd.MSG_ACCOPT_BIND_TEL_CHECK, NetCmd.MSG_ACCOPT_BIND_TEL_CODE, NetCmd.MSG_ACCOPT_BIND_TEL_SUBMIT,
            NetCmd.MSG_ASK_CHANGE_ACCOUNT, NetCmd.MSG_ASK_TEL_CODE, NetCmd.MSG_SUBMIT_TEL_CODE, NetCmd.MSG_ACCOPT_CHECK_ACCOUNT,
            NetCmd.MSG_ASK_CHANGE_ACCOUNT_SUBMIT, NetCmd.MSG_SETNEWACCOUNT, NetCmd.MSG_ASK_CHANGE_PWD_CODE,
            NetCmd.MSG_ASK_CHANGE_PWD_CODECHECK, NetCmd.MSG_ASK_CHANGE_PWD_NEW, NetCmd.MSG_CHANGEGET_TEL_GET,
            NetCmd.MSG_CHANGEGET_TEL_REQ, NetCmd.MSG_CHANGEGET_TEL_OLDCODE, NetCmd.MSG_CHANGEGET_TEL_NEWCODE,
            NetCmd.MSG_CHANGEGET_TEL_CODECHECK, NetCmd.MSG_CHANGEGET_TEL_NEW, NetCmd.MSG_RETFILLINFO
        };

        // The last code sent for the account (what the player reads on the phone), or null.
        public string CodeSent(ulong account)
        {
            lock (sync)
            {
                PhoneCode c;
                return codes.TryGetValue(account, out c) ? c.Value : null;
            }
        }

        public string BoundPhone(ulong account)
        {
            lock (sync) { return Phone(account); }
        }

        HttpResponse AnswerAccountSecurity(int cmd, Dictionary<string, string> args, Account self)
        {
            string tel = Arg(args, "tel"), code = Arg(args, "code");
            if (cmd == NetCmd.MSG_REQ_AUTHCODE || cmd == NetCmd.MSG_REQ_RESETPASSWORD)
            {
                // Forgotten password, without a session: the account is the one the phone is bound to.
                self = accounts.Values.FirstOrDefault(a => tel.Length > 0 && Phone(a.Id) == tel);
                if (self == null)
                {
                    return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                }
                if (cmd == NetCmd.MSG_REQ_AUTHCODE)
                {
                    return SendCode(self, tel);
                }
                if (!UseCode(self, tel, code))
                {
                    return Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                }
                self.Password = Arg(args, "p");
                return Reply(new RetResetPassword { Account = self.Name });
            }
            if (!sessionCommands.Contains(cmd))
            {
                return null;
            }
            if (self == null)
            {
                return Error(NetCmd.MSG_ERROR_ERROR_BAD_DEVID);
            }
            string phone = Phone(self.Id);
            switch (cmd)
            {
                case NetCmd.MSG_ACCOPT_BIND_TEL_CHECK:
                case NetCmd.MSG_CHANGEGET_TEL_CODECHECK:
                    return TelFree(tel, self) ? Reply(null) : Error(NetCmd.MSG_ERROR_ERROR_DEVID_EXIST);
                case NetCmd.MSG_ACCOPT_BIND_TEL_CODE:
                case NetCmd.MSG_CHANGEGET_TEL_NEWCODE:
                    return TelFree(tel, self) ? SendCode(self, tel) : Error(NetCmd.MSG_ERROR_ERROR_DEVID_EXIST);
                case NetCmd.MSG_ACCOPT_BIND_TEL_SUBMIT:
                    if (!UseCode(self, tel, code))
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                    }
                    phones[self.Id] = tel;
                    self.Password = Arg(args, "p");
                    return Reply(null);
                case NetCmd.MSG_ASK_CHANGE_ACCOUNT:
                    // 2: changed too recently (seconds to wait); 1: the bound phone must confirm first; 0: free to change.
                    DateTime last;
                    if (renamed.TryGetValue(self.Id, out last) && DateTime.UtcNow - last < RenameWait)
                    {
                        return Reply(new RetAskChangeAcc { ErrorCode = 2, RemainTime = (uint)(RenameWait - (DateTime.UtcNow - last)).TotalSeconds });
                    }
                    return Reply(new RetAskChangeAcc { ErrorCode = phone != null && !telChecked.Contains(self.Id) ? 1 : 0 });
                case NetCmd.MSG_ASK_TEL_CODE:
                case NetCmd.MSG_ASK_CHANGE_PWD_CODE:
                case NetCmd.MSG_CHANGEGET_TEL_REQ:
                    return phone == null ? Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER) : SendCode(self, phone);
                case NetCmd.MSG_SUBMIT_TEL_CODE:
                    if (!UseCode(self, phone, code))
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                    }
                    telChecked.Add(self.Id);
                    return Reply(null);
                case NetCmd.MSG_CHANGEGET_TEL_GET:
                    return Reply(new UserTel { Tel = phone ?? string.Empty });
                case NetCmd.MSG_ACCOPT_CHECK_ACCOUNT:
                    string name = Arg(args, "name");
                    var check = new CheckAccountRet { Exist = !NameFree(name, null) };
                    while (check.Exist && check.Name.Count < 2)
                    {
                        string other = name + random.Next(10, 1000);
                        if (NameFree(other, self) && !check.Name.Contains(other))
                        {
                            check.Name.Add(other);
                        }
                    }
                    return Reply(check);
                case NetCmd.MSG_ASK_CHANGE_ACCOUNT_SUBMIT:
                    if (phone != null && !telChecked.Contains(self.Id))
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                    }
                    telChecked.Remove(self.Id);
                    return Rename(self, Arg(args, "name"));
                case NetCmd.MSG_SETNEWACCOUNT:
                    return Rename(self, Arg(args, "a"));
                case NetCmd.MSG_ASK_CHANGE_PWD_CODECHECK:
                    PhoneCode sent;
                    return phone != null && codes.TryGetValue(self.Id, out sent) && sent.Tel == phone && sent.Value == code ? Reply(null) : Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                case NetCmd.MSG_ASK_CHANGE_PWD_NEW:
                    if (!UseCode(self, phone, code))
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                    }
                    self.Password = Arg(args, "passwd");
                    return Reply(null);
                case NetCmd.MSG_CHANGEGET_TEL_OLDCODE:
                    if (!UseCode(self, phone, code))
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                    }
                    oldCodes[self.Id] = code;
                    return Reply(null);
                case NetCmd.MSG_CHANGEGET_TEL_NEW:
                    string newTel = codes.ContainsKey(self.Id) ? codes[self.Id].Tel : null, old;
                    if (!oldCodes.TryGetValue(self.Id, out old) || old != Arg(args, "oldCode") || newTel == phone || !UseCode(self, newTel, code))
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                    }
                    oldCodes.Remove(self.Id);
                    phones[self.Id] = newTel;
                    return Reply(null);
                case NetCmd.MSG_RETFILLINFO:
                    if (!filledInfo.ContainsKey(self.Id))
                    {
                        filledInfo[self.Id] = new Dictionary<string, string>();
                    }
                    foreach (KeyValuePair<string, string> kv in args)
                    {
                        filledInfo[self.Id][kv.Key] = kv.Value;
                    }
                    return Reply(null);
            }
            return null;
        }

        string Phone(ulong account)
        {
            string tel;
            return phones.TryGetValue(account, out tel) ? tel : null;
        }

        bool TelFree(string tel, Account self)
        {
            return tel.Length > 0 && !phones.Any(p => p.Value == tel && p.Key != self.Id);
        }

        bool NameFree(string name, Account self)
        {
            return name.Length > 0 && !accounts.Values.Any(a => a.Name == name && a != self); // self null: any account
        }

        HttpResponse SendCode(Account self, string tel)
        {
            codes[self.Id] = new PhoneCode { Tel = tel, Value = random.Next(100000, 1000000).ToString() };
            Console.WriteLine("[server] code " + codes[self.Id].Value + " sent to " + tel);
            return Reply(null);
        }

        // A code is good once: for the phone it was sent to.
        bool UseCode(Account self, string tel, string code)
        {
            PhoneCode sent;
            if (tel == null || !codes.TryGetValue(self.Id, out sent) || sent.Tel != tel || sent.Value != code)
            {
                return false;
            }
            codes.Remove(self.Id);
            return true;
        }

        HttpResponse Rename(Account self, string name)
        {
            if (!NameFree(name, self))
            {
                return Error(NetCmd.MSG_ERROR_ERROR_DEVID_EXIST);
            }
            self.Name = name;
            renamed[self.Id] = DateTime.UtcNow;
            return Reply(null);
        }
    }
}
