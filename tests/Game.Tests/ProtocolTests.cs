/*
 * Checks two things about the protocol code: a fully filled login result survives a protobuf-net
 * write and read unchanged, and the compiled NetCmd constants share no number within a group. The
 * round trip writes the message to a memory stream, rewinds it and reads it back. AssertSame then
 * compares the two messages by reflection, recursing into nested messages and lists. The constant
 * check takes each constant's group from its declaration line in NetCmd.cs and its value from the
 * compiled field.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ProtoBuf;
using usercmd;
using Xunit;

public class ProtocolTests
{
    // Every public property of the sent message was set (so none is left untested) and reads back equal.
    private static void AssertSame(object sent, object got, string path)
    {
        Assert.NotNull(got);
        foreach (PropertyInfo p in sent.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            object a = p.GetValue(sent), b = p.GetValue(got);
            string at = path + "." + p.Name;
            // A value type is compared with its zero value (0, false, 0f), so a field left at zero
            // fails as "not set". A reference value is compared with a fresh object, which it
            // never equals, so only null fails.
            Assert.False(a == null || a.Equals(Activator.CreateInstance(a.GetType().IsValueType ? a.GetType() : typeof(object))), at + " was not set");
            if (a is IList la)
            {
                IList lb = (IList)b;
                Assert.True(la.Count > 0, at + " is empty");
                Assert.Equal(la.Count, lb.Count);
                for (int i = 0; i < la.Count; i++)
                {
                    // List elements that are messages recurse with an indexed path such as
                    // "MsgLoginResult.balls[0]". Plain values, like the uints in Objects, are
                    // compared directly.
                    if (la[i] is IExtensible) AssertSame(la[i], lb[i], at + "[" + i + "]");
                    else Assert.Equal(la[i], lb[i]);
                }
            }
            else if (a is IExtensible) AssertSame(a, b, at);
            else Assert.Equal(a, b);
        }
    }

    private static MsgPlayer Player(ulong id, string name, string corp)
    {
        // Every field gets a non-default value so that AssertSame accepts it. The local value
        // works out as (86 << 16) | 31 = 5636127.
        MsgPlayer p = new MsgPlayer { id = id, name = name, tname = 2, local = (86u << 16) | 31u, LifeNum = 3, VipCard = 4 };
        p.Corp = new MsgCorp { CorpName = corp };
        p.Objects.AddRange(new uint[] { 1101, 2203 });
        return p;
    }

    [Fact]
    public void RoomLoginResult_SurvivesProtobufRoundTrip()
    {
        MsgLoginResult sent = new MsgLoginResult
        {
            ok = true, id = 10000000123UL, name = "me", frame = 5400, time = 90.25f, tname = 1, Local = (86u << 16) | 10u,
            LifeNum = 2, RoomName = "room 7", SoundId = 6, UnCoop = 1, IsSpeaked = true, Corp = new MsgCorp { CorpName = "red" }
        };
        sent.Objects.AddRange(new uint[] { 7, 4001 });
        sent.balls.Add(new MsgBall { id = 1, type = 1, own = sent.id, color = 3, score = 1500, x = -12000, y = 8000, nx = -11950, ny = 8100 });
        sent.balls.Add(new MsgBall { id = 2, type = 3, own = 77, color = 9, score = 20, x = 300, y = -450, nx = 301, ny = -449 });
        sent.others.Add(Player(77, "other", "blue"));
        sent.others.Add(Player(78, "third", "green"));

        MemoryStream wire = new MemoryStream();
        Serializer.Serialize(wire, sent);
        // Without rewinding, the read would start at the end of the stream and find no bytes.
        wire.Position = 0;
        MsgLoginResult got = Serializer.Deserialize<MsgLoginResult>(wire);

        AssertSame(sent, got, "MsgLoginResult");
        Assert.Equal(-12000, got.balls[0].x);
        Assert.Equal("blue", got.others[0].Corp.CorpName);
    }

    [Fact]
    public void NetCmd_NoTwoConstantsOfOneGroupShareANumber()
    {
        // The group of a constant is the enum its number comes from (or "error code"), as NetCmd.cs writes it.
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the build output until NetCmd.cs is found. If no parent holds it, dir
        // becomes null and the test throws.
        while (!File.Exists(Path.Combine(dir.FullName, "001_Config/src/UnityNetwork/NetCmd.cs")))
            dir = dir.Parent;
        // The lazy .*? takes the first group word after the constant on the same line. The
        // trailing \b keeps MsgType from matching the start of MsgTypeCmd.
        Regex decl = new Regex(@"public const int (\w+) = .*?\b(MsgTypeCmd|MsgType|TeamCmd|PayCmd|PushMSGType|error code)\b");
        var groupOf = File.ReadAllLines(Path.Combine(dir.FullName, "001_Config/src/UnityNetwork/NetCmd.cs"))
            .Select(l => decl.Match(l)).Where(m => m.Success).ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        Type netCmd = typeof(MsgLoginResult).Assembly.GetType("usercmd.NetCmd");
        Assert.NotNull(netCmd);
        // IsLiteral keeps only const fields, whose numbers GetRawConstantValue reads.
        var consts = netCmd.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral)
            .Select(f => new { f.Name, Value = (int)f.GetRawConstantValue() }).ToList();

        Assert.True(consts.Count > 300);
        Assert.All(consts, c => Assert.True(groupOf.ContainsKey(c.Name), c.Name + " has no group"));
        // Success is 0 under both of its names; every other number names one thing in its group.
        Assert.All(consts.Where(c => c.Name.EndsWith("ERROR_NONE")), c => Assert.Equal(0, c.Value));
        // MSG_ERROR_NONE is left out so the two names of 0 do not clash. Each clash reads like
        // "MsgType 5: A, B".
        var clashes = consts.Where(c => c.Name != "MSG_ERROR_NONE").GroupBy(c => groupOf[c.Name] + " " + c.Value)
            .Where(g => g.Count() > 1).Select(g => g.Key + ": " + string.Join(", ", g.Select(c => c.Name))).ToList();
        Assert.Empty(clashes);
    }
}
