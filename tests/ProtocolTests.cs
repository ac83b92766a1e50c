/*
 * Checks the PvP packet framing and the protobuf messages of the battle, chat and matchmaking
 * protocols, using the SilentOrbit.ProtocolBuffers serializer. Frame builds a packet the way the
 * client does, and the first test splits it back into header and body. Another test hand-writes
 * bytes with unknown fields and a wrong wire type to check that the readers skip them. The last
 * two round-trip chat and matchmaking responses and compare each field read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SilentOrbit.ProtocolBuffers;
using Xunit;

public class ProtocolTests
{
    // IxviLio/TCPClient.cs: NORMAL_HEADER_PACKET_SIZE (Crypto.UsingAES128 is off by default).
    private const int HeaderSize = 10;

    // The calls of TCPClient.SendProtobuf, without encryption: body, header, 'a' padding.
    private static byte[] Frame(Protocol.PacketType packetType, Protocol.Request requestBody)
    {
        byte[] valueByteArray = Protocol.Request.SerializeToBytes(requestBody);
        Protocol.PacketHeader valueHeader = new Protocol.PacketHeader();
        valueHeader.Type = packetType;
        valueHeader.Size = valueByteArray.Length;
        byte[] headerByteArray = Protocol.PacketHeader.SerializeToBytes(valueHeader);

        byte[] packetByteArray = new byte[HeaderSize + valueByteArray.Length];
        headerByteArray.CopyTo(packetByteArray, 0);
        // The header always takes HeaderSize bytes. If it serializes to, say, 7 bytes, bytes 7 to
        // 9 are 'a' and the body starts at byte 10.
        for (int i = headerByteArray.Length; i < HeaderSize; i++)
            packetByteArray[i] = (byte)'a';
        valueByteArray.CopyTo(packetByteArray, HeaderSize);
        return packetByteArray;
    }

    [Fact]
    public void PvpRequestFramedAsTcpClientDoesReadsBackWithItsHeader()
    {
        // Mixes a nested message, an enum, unsigned values and a negative DestroyTime, so each
        // kind must survive framing and reading.
        var request = new Protocol.Request();
        request.Time = 1700000000;
        request.DestroyUnit = new Protocol.Request.DestroyUnitReq();
        request.DestroyUnit.DestroyUserNo = 42;
        request.DestroyUnit.UnitSeq = 300;
        request.DestroyUnit.DestroyType = Protocol.DestroyType.RETURN_MANA;
        request.DestroyUnit.DestroyTime = -5;

        byte[] packet = Frame(Protocol.PacketType.DestroyUnit, request);

        // TCPClient.ReadHeaderSuccess: the whole 10-byte header buffer goes to Deserialize.
        byte[] headerBuffer = new byte[HeaderSize];
        Array.Copy(packet, headerBuffer, HeaderSize);
        // The 'a' padding goes into Deserialize along with the header; the test requires Type and
        // Size to come out as framed.
        Protocol.PacketHeader header = Protocol.PacketHeader.Deserialize(headerBuffer);
        Assert.Equal(Protocol.PacketType.DestroyUnit, header.Type);
        // Size counts only the body, so it equals the packet length minus the 10 header bytes.
        Assert.Equal(packet.Length - HeaderSize, header.Size);

        byte[] body = new byte[header.Size];
        Array.Copy(packet, HeaderSize, body, 0, header.Size);
        Protocol.Request read = Protocol.Request.Deserialize(body);
        Assert.Equal(1700000000, read.Time);
        // Ping was never set, so reading leaves it null.
        Assert.Null(read.Ping);
        Assert.Equal(42UL, read.DestroyUnit.DestroyUserNo);
        Assert.Equal(300UL, read.DestroyUnit.UnitSeq);
        Assert.Equal(Protocol.DestroyType.RETURN_MANA, read.DestroyUnit.DestroyType);
        Assert.Equal(-5, read.DestroyUnit.DestroyTime);
    }

    [Fact]
    public void UnknownFieldsAndAWrongWireTypeAreSkipped()
    {
        // Unknown fields are also appended inside the nested TileChange, after its own fields.
        var tile = new Protocol.Response.TileChangeRes { LineIdx = 2, TileIdx = 7, OwnerUserNo = 9, ChangedTime = 123456 };
        var nested = new MemoryStream();
        Protocol.Response.TileChangeRes.Serialize(nested, tile);
        WriteUnknownFields(nested);

        // Unknown fields come before, between and after the known ones, so skipping must resume
        // correctly at every position.
        var body = new MemoryStream();
        WriteUnknownFields(body);
        body.WriteByte(8);                       // Seq, field 1 varint
        ProtocolParser.WriteUInt64(body, 77);
        body.WriteByte(82);                      // TileChange, field 10 length-delimited
        // WriteBytes writes the length prefix, then the nested bytes.
        ProtocolParser.WriteBytes(body, nested.ToArray());
        WriteUnknownFields(body);

        Protocol.Response response = Protocol.Response.Deserialize(body.ToArray());
        Assert.Equal(77UL, response.Seq);
        Assert.Equal(2, response.TileChange.LineIdx);
        Assert.Equal(7, response.TileChange.TileIdx);
        Assert.Equal(9UL, response.TileChange.OwnerUserNo);
        Assert.Equal(123456, response.TileChange.ChangedTime);

        // A chat message whose TimeStamp (field 99) arrives length-delimited instead of varint.
        var leave = new MemoryStream();
        leave.WriteByte(40);                     // Sequence, field 5 varint
        ProtocolParser.WriteUInt64(leave, 3);
        leave.WriteByte(154);                    // field 99, wire type 2: key 794
        // The varint of key 794 is two bytes: its low seven bits, 26, plus the continuation bit
        // give 154, and 794 >> 7 gives 6.
        leave.WriteByte(6);
        // WriteBytes adds the length 3 and then the three bytes, which the reader must skip as a
        // whole.
        ProtocolParser.WriteBytes(leave, new byte[] { 1, 2, 3 });
        leave.WriteByte(88);                     // UserNo, field 11 varint
        ProtocolParser.WriteUInt64(leave, 5);
        // Rewound because the writes left the stream at its end, and DeserializeLength reads
        // leave.Length bytes from the current position.
        leave.Position = 0;
        var kingdomLeave = MessageProtocol.Response.KingdomLeave.DeserializeLength(leave, (int)leave.Length);
        Assert.Equal(3UL, kingdomLeave.Sequence);
        // The mistyped TimeStamp is skipped and keeps its default 0, while UserNo after it is
        // still read.
        Assert.Equal(0, kingdomLeave.TimeStamp);
        Assert.Equal(5UL, kingdomLeave.UserNo);
    }

    // Fields 40..44, one of each wire type: varint, fixed64, length-delimited, group, fixed32.
    private static void WriteUnknownFields(Stream stream)
    {
        // Each key is the field number shifted left three bits, ORed with the wire type; for
        // example, 40 << 3 | 0 = 320. The test needs numbers 40 to 44 to be unused by the messages
        // read.
        ProtocolParser.WriteUInt32(stream, 40 << 3 | 0);
        // ulong.MaxValue takes the longest varint, ten bytes.
        ProtocolParser.WriteUInt64(stream, ulong.MaxValue);
        ProtocolParser.WriteUInt32(stream, 41 << 3 | 1);
        stream.Write(new byte[8], 0, 8);
        ProtocolParser.WriteUInt32(stream, 42 << 3 | 2);
        ProtocolParser.WriteBytes(stream, new byte[] { 8, 1, 255 });
        // Wire type 3 opens group 43, which holds field 1 = 5. Wire type 4 with the same number
        // closes it, so a reader must skip through to the matching end.
        ProtocolParser.WriteUInt32(stream, 43 << 3 | 3);
        ProtocolParser.WriteUInt32(stream, 1 << 3 | 0);
        ProtocolParser.WriteUInt64(stream, 5);
        ProtocolParser.WriteUInt32(stream, 43 << 3 | 4);
        ProtocolParser.WriteUInt32(stream, 44 << 3 | 5);
        stream.Write(new byte[4], 0, 4);
    }

    [Fact]
    public void ChatResponseRoundTrips()
    {
        var response = new MessageProtocol.Response();
        response.PacketType = MessageProtocol.PacketType.chatting;
        response.ChattingField = new MessageProtocol.Response.Chatting();
        response.ChattingField.ReceiveGroup = new MessageProtocol.GroupInfo { Target = MessageProtocol.Target.KINGDOM, No = 12 };
        response.ChattingField.Sequence = 8;
        // The non-ASCII nick checks that strings pass through their UTF-8 encoding intact.
        response.ChattingField.Sender = new MessageProtocol.User { UserNo = 1, Nick = "한글 nick", Id = "g1" };
        response.ChattingField.Message = "hello";
        response.ChattingField.TimeStamp = 1700000000123;
        // A repeated field; the assertion below checks both items and their order.
        response.NoticeField = new List<MessageProtocol.Response.Notice>
        {
            new MessageProtocol.Response.Notice { Sequence = 1, Message = "first" },
            new MessageProtocol.Response.Notice { Sequence = 2, ShowCount = 3, Message = "second" },
        };
        response.KingdomMasterDelegationField = new MessageProtocol.Response.KingdomMasterDelegation
        {
            ReceiveGroup = new MessageProtocol.GroupInfo { Target = MessageProtocol.Target.KINGDOM, No = 12 },
            KingUserNick = "king",
            TargetUserNo = 4,
            TargetUserNick = "heir",
            KingdomNo = 99,
            TimeStamp = 55,
        };

        // Serialized to bytes and read back. Fields never set, such as LoginField, are expected to
        // read as null.
        var read = MessageProtocol.Response.Deserialize(MessageProtocol.Response.SerializeToBytes(response));

        Assert.Equal(MessageProtocol.PacketType.chatting, read.PacketType);
        Assert.Equal(MessageProtocol.Target.KINGDOM, read.ChattingField.ReceiveGroup.Target);
        Assert.Equal(12UL, read.ChattingField.ReceiveGroup.No);
        Assert.Equal(8UL, read.ChattingField.Sequence);
        Assert.Equal("한글 nick", read.ChattingField.Sender.Nick);
        Assert.Equal("g1", read.ChattingField.Sender.Id);
        Assert.Equal("hello", read.ChattingField.Message);
        Assert.Equal(1700000000123, read.ChattingField.TimeStamp);
        Assert.Equal(new[] { "first", "second" }, read.NoticeField.ConvertAll(n => n.Message));
        Assert.Equal(3, read.NoticeField[1].ShowCount);
        Assert.Equal("heir", read.KingdomMasterDelegationField.TargetUserNick);
        Assert.Equal(99UL, read.KingdomMasterDelegationField.KingdomNo);
        Assert.Equal(55, read.KingdomMasterDelegationField.TimeStamp);
        Assert.Null(read.LoginField);
    }

    [Fact]
    public void MatchmakingResponseRoundTrips()
    {
        // A whole Response goes into Join's record list, so the message type is nested inside
        // itself.
        var record = new MatchmakingProtocol.Response();
        record.PacketType = MatchmakingProtocol.PacketType.openCustomizeMatch;
        record.OpenCustomizeMatchField = new MatchmakingProtocol.Response.OpenCustomizeMatch
        {
            ReceiveGroup = new MatchmakingProtocol.GroupInfo { Target = MatchmakingProtocol.Target.CHANNEL, No = 3 },
            Sequence = 10,
            BattleModeType = 2,
            EntryUserCount = 1,
            OpenUserNick = "host",
            MatchmakingToken = "token",
        };
        var response = new MatchmakingProtocol.Response();
        response.PacketType = MatchmakingProtocol.PacketType.join;
        response.JoinField = new MatchmakingProtocol.Response.Join();
        response.JoinField.JoinGroup = new MatchmakingProtocol.GroupInfo { Target = MatchmakingProtocol.Target.CHANNEL, No = 3 };
        response.JoinField.MatchmakingRecordList = new List<MatchmakingProtocol.Response> { record };
        // 12.5 is exact in binary floating point, so the float compares equal after the round
        // trip.
        response.RequestOfficialMatchField = new MatchmakingProtocol.Response.RequestOfficialMatch { BattleModeType = 1, WaitingTime = 12.5f };

        var read = MatchmakingProtocol.Response.Deserialize(MatchmakingProtocol.Response.SerializeToBytes(response));

        Assert.Equal(MatchmakingProtocol.PacketType.join, read.PacketType);
        Assert.Equal(3UL, read.JoinField.JoinGroup.No);
        var open = Assert.Single(read.JoinField.MatchmakingRecordList).OpenCustomizeMatchField;
        Assert.Equal(MatchmakingProtocol.Target.CHANNEL, open.ReceiveGroup.Target);
        Assert.Equal(10UL, open.Sequence);
        Assert.Equal(1U, open.EntryUserCount);
        Assert.Equal("host", open.OpenUserNick);
        // OpenUserId was never set, so it reads back null.
        Assert.Null(open.OpenUserId);
        Assert.Equal("token", open.MatchmakingToken);
        Assert.Equal(12.5f, read.RequestOfficialMatchField.WaitingTime);
        Assert.Null(read.SuccessMatchmakingField);
    }
}
