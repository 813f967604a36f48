// Stand-in for the SQL Server behind the reporting plug-in's stored procedures, as Mono's
// System.Data.SqlClient reaches it over TDS on localhost:<port> (the port of the connection string in
// ManagementDatabase.txt; 1433 when it names none). It speaks only what the plug-in's calls need:
// pre-login (no encryption), LOGIN7 (LOGINACK, the database and collation ENVCHANGE, DONE), and RPC
// requests of a stored procedure by name with uniqueidentifier, int, bigint and nvarchar (max too)
// parameters, each answered with one result set or an ERROR token.
// It answers from "reporting.json" in the state folder named by STUBS_STATE:
//   { "<procedure>": { "Columns": { "<name>": "nvarchar|int|bigint|float|bit|datetime", ... },
//                      "Rows": [ { "@<parameter>": <value>, "<column>": <value>, ... } ] } }
// A call returns the rows whose "@" fields each equal the bound parameter of that name (as text,
// without regard to case); a column a row lacks is NULL.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIns
{
    /// <summary>
    /// Serves TDS on the loopback address, where a background thread accepts each connection and
    /// gives it its own thread. There, Serve reads one message at a time from packets with 8-byte
    /// headers and answers a pre-login with fixed options. It hands LOGIN7 and RPC messages to
    /// LoginAnswer and Call through Answer, which turns any exception into an error token in place
    /// of the partial reply. Call parses the procedure name and parameters, rereads reporting.json,
    /// and writes one result set of the matching rows. Unlike SQL Server, it offers no encryption,
    /// checks no credentials and runs no SQL batches, so any other message type gets an error.
    /// </summary>
    public sealed class SqlServer : IDisposable
    {
        private const byte PreLogin = 0x12, Login7 = 0x10, Rpc = 0x03, TabularResult = 0x04;
        private const int PacketSize = 4096;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private readonly TcpListener _listener;

        public SqlServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public static void Main()
        {
            string dataSource = new SqlConnectionStringBuilder(File.ReadAllText(StatePath("ManagementDatabase.txt"))).DataSource;
            int comma = dataSource.IndexOf(',');
            int port = comma < 0 ? 1433 : int.Parse(dataSource.Substring(comma + 1).Trim(), CultureInfo.InvariantCulture);
            using (new SqlServer(port))
            {
                Console.WriteLine("SQL Server stand-in on localhost:{0}, state in {1}; Ctrl+C stops it.", port, Environment.GetEnvironmentVariable("STUBS_STATE"));
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Answers each message of one connection until the client closes it.</summary>
        private static void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    while (Receive(stream, out byte type) is byte[] message)
                    {
                        Send(stream, type == PreLogin ? PreLoginAnswer() : Answer(w =>
                        {
                            if (type == Login7)
                                LoginAnswer(w, message);
                            else if (type == Rpc)
                                Call(w, message);
                            else
                                throw new NotSupportedException("Only stored procedure calls are answered.");
                        }));
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>One message: the packets' payloads up to the one marked end of message; null at the end of the stream.</summary>
        private static byte[] Receive(Stream stream, out byte type)
        {
            var message = new MemoryStream();
            type = 0;
            byte[] header = new byte[8];
            do
            {
                if (!ReadFully(stream, header))
                    return null;
                type = header[0];
                byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFully(stream, payload))
                    return null;
                message.Write(payload, 0, payload.Length);
            }
            while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0)
                    return false;
            }
            return true;
        }

        private static void Send(Stream stream, byte[] message)
        {
            byte packetId = 1;
            for (int offset = 0; offset < message.Length || offset == 0; offset += PacketSize - 8)
            {
                int length = Math.Min(PacketSize - 8, message.Length - offset);
                bool last = offset + length >= message.Length;
                stream.Write(new byte[] { TabularResult, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packetId++, 0 }, 0, 8);
                stream.Write(message, offset, length);
                if (last)
                    break;
            }
        }

        /// <summary>Options VERSION, ENCRYPTION (not supported, so the login comes in clear), INSTOPT and MARS (both off).</summary>
        private static byte[] PreLoginAnswer()
        {
            byte[] tokens = { 0, 1, 2, 4 };
            byte[][] options = { new byte[] { 16, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[] { 0 } };
            var answer = new List<byte>();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                answer.AddRange(new byte[] { tokens[i], (byte)(offset >> 8), (byte)offset, 0, (byte)options[i].Length });
                offset += options[i].Length;
            }
            answer.Add(0xFF);
            return answer.Concat(options.SelectMany(option => option)).ToArray();
        }

        /// <summary>The tokens <paramref name="write"/> writes; a failure goes back as an ERROR token and DONE with its error bit.</summary>
        private static byte[] Answer(Action<BinaryWriter> write)
        {
            var buffer = new MemoryStream();
            try
            {
                write(new BinaryWriter(buffer));
            }
            catch (Exception e)
            {
                // Whatever was written before the failure is dropped. Every failure carries the
                // same error number, state and class, unlike SQL Server, whose error numbers tell
                // one error from another.
                buffer.SetLength(0);
                var w = new BinaryWriter(buffer);
                Token(w, 0xAA, t =>
                {
                    t.Write(50000);
                    t.Write((byte)1);
                    t.Write((byte)16);
                    t.Write((ushort)e.Message.Length);
                    t.Write(Encoding.Unicode.GetBytes(e.Message));
                    BVarChar(t, "localhost");
                    BVarChar(t, "");
                    t.Write(1);
                });
                Done(w, 0xFD, 0x0002, 0);
            }
            return buffer.ToArray();
        }

        /// <summary>Accepts any login to the database LOGIN7 names.</summary>
        private static void LoginAnswer(BinaryWriter w, byte[] login)
        {
            // Only the database name is read from the login record, so the user name and password
            // are never looked at and any credentials succeed, where SQL Server would check them.
            string database = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70) * 2);
            Token(w, 0xE3, t =>
            {
                t.Write((byte)1);
                BVarChar(t, database);
                BVarChar(t, "master");
            });
            Token(w, 0xE3, t =>
            {
                t.Write((byte)7);
                t.Write((byte)Collation.Length);
                t.Write(Collation);
                t.Write((byte)0);
            });
            Token(w, 0xAD, t =>
            {
                t.Write((byte)1);
                t.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                BVarChar(t, "SQL Server stand-in");
                t.Write(new byte[] { 16, 0, 0, 0 });
            });
            Done(w, 0xFD, 0, 0);
        }

        /// <summary>Runs one stored procedure call: the rows of the procedure in the state that answer to the bound parameters.</summary>
        private static void Call(BinaryWriter w, byte[] request)
        {
            int position = BitConverter.ToInt32(request, 0);
            int nameLength = BitConverter.ToUInt16(request, position);
            string procedureName = Encoding.Unicode.GetString(request, position + 2, nameLength * 2);
            position += 2 + nameLength * 2 + 2;
            var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            while (position < request.Length)
            {
                string name = Encoding.Unicode.GetString(request, position + 1, request[position] * 2);
                position += 1 + request[position] * 2 + 1;
                parameters[name] = ReadParameter(request, ref position);
            }

            // reporting.json is read again on every call, so an edit to it shows in the next call
            // without a restart.
            var state = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(StatePath("reporting.json")), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            if (!(state[procedureName] is JObject procedure))
                throw new InvalidOperationException("Could not find stored procedure '" + procedureName + "'.");
            var columns = ((JObject)procedure["Columns"]).Properties().Select(column => Tuple.Create(column.Name, (string)column.Value)).ToList();
            var rows = procedure["Rows"].Children<JObject>().Where(row => row.Properties().Where(field => field.Name.StartsWith("@"))
                .All(field => parameters.TryGetValue(field.Name, out string bound) && string.Equals(Text(field.Value), bound, StringComparison.OrdinalIgnoreCase))).ToList();

            w.Write((byte)0x81);
            w.Write((ushort)columns.Count);
            foreach (var column in columns)
            {
                w.Write(0);
                w.Write((ushort)0x0001);
                w.Write(TypeInfo(column.Item2));
                BVarChar(w, column.Item1);
            }
            foreach (var row in rows)
            {
                w.Write((byte)0xD1);
                foreach (var column in columns)
                {
                    WriteValue(w, column.Item2, row[column.Item1]);
                }
            }
            Done(w, 0xFE, 0x0010, rows.Count);
        }

        /// <summary>A parameter value (TYPE_INFO then value) as text: a GUID in its usual form, numbers invariant; null for NULL.</summary>
        private static string ReadParameter(byte[] request, ref int position)
        {
            byte type = request[position];
            if (type == 0x24 || type == 0x26)
            {
                int length = request[position + 2];
                int start = position + 3;
                position = start + length;
                return length == 0 ? null
                    : type == 0x24 ? new Guid(request.Skip(start).Take(16).ToArray()).ToString()
                    : length == 4 ? BitConverter.ToInt32(request, start).ToString(CultureInfo.InvariantCulture)
                    : BitConverter.ToInt64(request, start).ToString(CultureInfo.InvariantCulture);
            }
            if (type != 0xE7)
                throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not answered.");
            bool max = BitConverter.ToUInt16(request, position + 1) == 0xFFFF;
            position += 1 + 2 + Collation.Length;
            if (!max)
            {
                int length = BitConverter.ToUInt16(request, position);
                position += 2;
                if (length == 0xFFFF)
                    return null;
                position += length;
                return Encoding.Unicode.GetString(request, position - length, length);
            }
            bool isNull = BitConverter.ToUInt64(request, position) == ulong.MaxValue;
            position += 8;
            var text = new StringBuilder();
            for (int chunk; !isNull && (chunk = BitConverter.ToInt32(request, position)) != 0; position += chunk)
            {
                position += 4;
                text.Append(Encoding.Unicode.GetString(request, position, chunk));
            }
            position += isNull ? 0 : 4;
            return isNull ? null : text.ToString();
        }

        private static string Text(JToken value) => value.Type == JTokenType.Null ? null : Convert.ToString(((JValue)value).Value, CultureInfo.InvariantCulture);

        private static byte[] TypeInfo(string sqlType)
        {
            switch (sqlType)
            {
                case "nvarchar": return new byte[] { 0xE7, 0x40, 0x1F }.Concat(Collation).ToArray();
                case "int": return new byte[] { 0x26, 4 };
                case "bigint": return new byte[] { 0x26, 8 };
                case "float": return new byte[] { 0x6D, 8 };
                case "bit": return new byte[] { 0x68, 1 };
                case "datetime": return new byte[] { 0x6F, 8 };
                default: throw new NotSupportedException("Column type '" + sqlType + "' is not answered.");
            }
        }

        private static void WriteValue(BinaryWriter w, string sqlType, JToken value)
        {
            bool isNull = value == null || value.Type == JTokenType.Null;
            if (sqlType == "nvarchar")
            {
                byte[] text = isNull ? null : Encoding.Unicode.GetBytes((string)value);
                w.Write((ushort)(isNull ? 0xFFFF : text.Length));
                if (!isNull)
                    w.Write(text);
                return;
            }
            byte[] typeInfo = TypeInfo(sqlType);
            w.Write(isNull ? (byte)0 : typeInfo[1]);
            if (isNull)
                return;
            switch (sqlType)
            {
                case "int": w.Write((int)value); break;
                case "bigint": w.Write((long)value); break;
                case "float": w.Write((double)value); break;
                case "bit": w.Write((bool)value); break;
                case "datetime":
                    DateTime time = DateTime.Parse((string)value, CultureInfo.InvariantCulture);
                    w.Write((time.Date - new DateTime(1900, 1, 1)).Days);
                    w.Write((uint)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
            }
        }

        /// <summary>A token with a USHORT length before the data <paramref name="write"/> writes.</summary>
        private static void Token(BinaryWriter w, byte token, Action<BinaryWriter> write)
        {
            var data = new MemoryStream();
            write(new BinaryWriter(data));
            w.Write(token);
            w.Write((ushort)data.Length);
            w.Write(data.ToArray());
        }

        private static void Done(BinaryWriter w, byte token, ushort status, long rowCount)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0);
            w.Write(rowCount);
        }

        private static void BVarChar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        private static string StatePath(string fileName)
        {
            return Path.Combine(Environment.GetEnvironmentVariable("STUBS_STATE") ?? "", fileName);
        }
    }
}
