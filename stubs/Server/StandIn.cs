// Stand-in for the app's cloud server, which keeps the user accounts and commands the devices; it
// is not rebuilt here. Accounts, tokens and devices live in memory, and every answer comes from
// the state held here, which changes as commanded. It speaks what the app's code speaks:
// - POST /auth/token (form grant_type=password, username, password) -> {access_token, expires_in,
//   refresh_token}, or a 400 {error, error_description};
// - /api/... with the bearer token (401 without it; /api/register needs none, as it comes before
//   any login): POST /api/register, POST /api/devices (the login sync), POST, PUT, GET and
//   DELETE /api/device (GET and DELETE take the device as ?DeviceId=N), GET /api/devices;
// - the socket /SocketHandler.ashx?token=...: text frames {UserId, MessageType, Message}, with the
//   request or answer serialized as a string in Message;
// - POST /standin/alarm {DeviceId, SensorType, Number, IsOn, Message}: stands in for a device's
//   sensor; it sets that sensor's state and pushes an Alarm to the sockets of the device's account.
// JSON is Newtonsoft's, with the property names of the app's models. Loopback only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    /// <summary>A user account, as registered.</summary>
    public class Account
    {
        public long UserId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>The AccountInformation the app registered.</summary>
        public JObject Information { get; set; }
    }

    public class Input
    {
        public int Number { get; set; }
        /// <summary>True for a wired input, false for a wireless one.</summary>
        public bool InputType { get; set; }
        public string Name { get; set; }
        /// <summary>SensorIsOn: 0 off, 1 on, 2 check state, 3 alarm.</summary>
        public int IsOn { get; set; } = 1;
        public bool IsControl24On { get; set; }
        /// <summary>InputExtendedType; 1 is normal closed.</summary>
        public int Type { get; set; } = 1;
        public string NormStateName { get; set; } = "Norm";
        public string AlarmStateName { get; set; } = "Alarm";
        /// <summary>The last InputSettings saved for this input.</summary>
        [JsonIgnore]
        public JObject Settings { get; set; }
    }

    public class Output
    {
        int isOn;
        public int Number { get; set; }
        public string Name { get; set; }
        /// <summary>SensorIsOn; an output switched on for a time reads off once the time is up.</summary>
        public int IsOn
        {
            get => OffAt <= DateTime.Now ? 0 : isOn;
            set { isOn = value; OffAt = null; }
        }
        [JsonIgnore]
        public DateTime? OffAt { get; set; }
        public string OnStateName { get; set; } = "On";
        public string OffStateName { get; set; } = "Off";
    }

    public class TempSensor
    {
        public int Number { get; set; }
        public string Name { get; set; }
        public int IsOn { get; set; } = 1;
        public bool IsCorrupted { get; set; }
        public double SetDegree { get; set; } = 23;
        public double ActualDegree { get; set; } = 20;
        public int Mode { get; set; }
    }

    /// <summary>
    /// A device: what the app registers (serialized as the app's Device) and the state the device
    /// holds (not serialized with it).
    /// </summary>
    public class Unit
    {
        public long DeviceId { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
        public string MainSim { get; set; }
        public string AdditionalSim { get; set; }
        public string MainBalanceCode { get; set; }
        public int DeviceType { get; set; }
        public bool IsMain { get; set; }
        public string Password { get; set; }

        [JsonIgnore] public Account Owner { get; set; }
        [JsonIgnore] public bool IsArmed { get; set; }
        [JsonIgnore] public List<Input> Inputs { get; } = Enumerable.Range(1, 4).Select(n => new Input { Number = n, InputType = true, Name = "Input " + n })
            .Concat(Enumerable.Range(1, 6).Select(n => new Input { Number = n, InputType = false, Name = "Wireless input " + n })).ToList();
        [JsonIgnore] public List<Output> Outputs { get; } = new[] { 1, 2, 7, 8 }.Select(n => new Output { Number = n, Name = "Output " + n }).ToList();
        [JsonIgnore] public List<TempSensor> TempSensors { get; } = new[] { 1, 2 }.Select(n => new TempSensor { Number = n, Name = "Sensor " + n }).ToList();
        /// <summary>The DeviceSettings of a six-button device.</summary>
        [JsonIgnore] public JObject Settings { get; } = JObject.FromObject(new
        {
            StateLevel = 2, ArmDelay = 0L, DisarmDelay = 0L, SendSmsArm = false, SendSmsDisarm = false, Sound = false,
            PowerControl = true, ExternalIbp = false, AddTimeToSms = true, TurnOnMicrophone = false, SendSmsState = false,
            AlarmSendSms = true, AlarmCall = false, SendSmsToAll = false, OutputArmNumber = 1, Indicator = 2
        });
        /// <summary>The phones of positions 1 to 5.</summary>
        [JsonIgnore] public string[] Phones { get; } = { "", "", "", "", "" };
        [JsonIgnore] public string Balance { get; set; } = "100.00";
        /// <summary>PowerType: 1 mains, 2 battery, 3 off.</summary>
        [JsonIgnore] public int PowerStateOn { get; set; } = 1;
        [JsonIgnore] public int NetworkType { get; set; } = 2;
        [JsonIgnore] public int NetworkSignalLevel { get; set; } = 4;
    }

    /// <summary>A running stand-in: its address and the state it holds (lock Gate to read it mid-run).</summary>
    public sealed class StandIn
    {
        // SocketMessageType values.
        const int Authorization = 1, GetDeviceState = 3, Arm = 4, GetSimBalance = 5, InputOn = 6, TempSensorOn = 7,
            Control24On = 8, OutputOn = 9, GetTemperature = 10, SetTemperature = 11, UpdatePhoneNumber = 12,
            GetSettings6 = 13, SetSettings6 = 14, Alarm = 15, SetInputSettings = 21, Error = 36;

        /// <summary>A device takes a moment to answer; the answer never comes back within the request's send.</summary>
        static readonly TimeSpan DeviceAnswerTime = TimeSpan.FromMilliseconds(250);

        WebApplication app;
        readonly Dictionary<string, Account> tokens = new Dictionary<string, Account>();
        readonly List<(WebSocket socket, Account account, SemaphoreSlim sending)> sockets = new List<(WebSocket, Account, SemaphoreSlim)>();
        long lastDeviceId;

        public object Gate { get; } = new object();
        public string Url { get; private set; }
        public List<Account> Accounts { get; } = new List<Account>();
        public List<Unit> Devices { get; } = new List<Unit>();
        /// <summary>The accounts whose sockets are open now, one entry a socket.</summary>
        public List<Account> Connected { get { lock (Gate) return sockets.Select(s => s.account).ToList(); } }

        /// <summary>Starts a stand-in on the given loopback address(es), ';'-separated; port 0 takes a free port.</summary>
        public static StandIn Start(string urls)
        {
            var standIn = new StandIn();
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            var app = standIn.app = builder.Build();
            foreach (var url in urls.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || !uri.IsLoopback)
                    throw new ArgumentException("The stand-in listens on loopback only, not on " + url);
                app.Urls.Add(url);
            }
            app.UseWebSockets();
            app.Use(async (context, next) =>
            {
                if (context.Request.Path.StartsWithSegments("/api") && context.Request.Path != "/api/register")
                {
                    var header = context.Request.Headers.Authorization.ToString();
                    var account = header.StartsWith("Bearer ") ? standIn.AccountOf(header.Substring(7)) : null;
                    if (account == null)
                    {
                        context.Response.StatusCode = 401;
                        return;
                    }
                    context.Items["account"] = account;
                }
                await next();
            });
            app.MapPost("/auth/token", async Task<IResult> (HttpContext c) => await standIn.Token(c));
            app.MapPost("/api/register", async Task<IResult> (HttpContext c) => standIn.Register(await Body<JObject>(c)));
            app.MapPost("/api/devices", async Task<IResult> (HttpContext c) => standIn.Sync(Caller(c), await Body<List<Unit>>(c)));
            app.MapGet("/api/devices", (HttpContext c) => standIn.List(Caller(c)));
            app.MapPost("/api/device", async Task<IResult> (HttpContext c) => standIn.Add(Caller(c), await Body<Unit>(c)));
            app.MapPut("/api/device", async Task<IResult> (HttpContext c) => standIn.Edit(Caller(c), await Body<Unit>(c)));
            app.MapGet("/api/device", (HttpContext c, long deviceId) => standIn.Get(Caller(c), deviceId));
            app.MapDelete("/api/device", (HttpContext c, long deviceId) => standIn.Delete(Caller(c), deviceId));
            app.Map("/SocketHandler.ashx", standIn.Socket);
            app.MapPost("/standin/alarm", async Task<IResult> (HttpContext c) => await standIn.RaiseAlarm(await Body<JObject>(c)));
            app.StartAsync().GetAwaiter().GetResult();
            standIn.Url = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return standIn;
        }

        public void WaitForShutdown() => app.WaitForShutdown();

        static Account Caller(HttpContext context) => (Account)context.Items["account"];

        static async Task<T> Body<T>(HttpContext context)
        {
            using var reader = new System.IO.StreamReader(context.Request.Body);
            return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
        }

        static IResult Json(object value, int status = 200) => Results.Text(JsonConvert.SerializeObject(value), "application/json", Encoding.UTF8, status);

        static IResult Failure(string message, int code = 0) => Json(new { Success = false, Data = message, Code = code });

        Account AccountOf(string token)
        {
            lock (Gate)
                return token != null && tokens.TryGetValue(token, out var account) ? account : null;
        }

        async Task<IResult> Token(HttpContext context)
        {
            var form = await context.Request.ReadFormAsync();
            if (form["grant_type"] != "password")
                return Json(new { error = "unsupported_grant_type", error_description = "Only the password grant is served." }, 400);
            lock (Gate)
            {
                var account = Accounts.FirstOrDefault(a => a.UserName == form["username"] && a.Password == form["password"]);
                if (account == null)
                    return Json(new { error = "invalid_grant", error_description = "The user name or password is incorrect." }, 400);
                var token = Guid.NewGuid().ToString("N");
                tokens[token] = account;
                return Json(new { access_token = token, expires_in = 86400, refresh_token = Guid.NewGuid().ToString("N") });
            }
        }

        IResult Register(JObject information)
        {
            lock (Gate)
            {
                var name = (string)information["UserName"];
                if (Accounts.Any(a => a.UserName == name))
                    return Failure("The user name " + name + " is already taken.");
                Accounts.Add(new Account { UserId = Accounts.Count + 1, UserName = name, Password = (string)information["Password"], Information = information });
                return Json(new { Success = true, Data = information });
            }
        }

        /// <summary>The ErrorCode of a device the account would hold, 0 if it may; self is the device it replaces.</summary>
        int Check(Account account, Unit device, Unit self)
        {
            if (string.IsNullOrEmpty(device.Number))
                return 1;
            if (device.Number.Length < 15)
                return 2;
            if (Devices.Any(d => d != self && d.Number == device.Number))
                return 3;
            if (Devices.Any(d => d != self && d.Owner == account && d.Name == device.Name))
                return 4;
            if (string.IsNullOrEmpty(device.Password))
                return 5;
            return 0;
        }

        static readonly string[] CheckMessages = { "", "The device has no IMEI.", "The IMEI is too short.",
            "A device with this IMEI already exists.", "A device with this name already exists.", "The device has no password." };

        static void Copy(Unit from, Unit to)
        {
            to.Number = from.Number;
            to.Name = from.Name;
            to.MainSim = from.MainSim;
            to.AdditionalSim = from.AdditionalSim;
            to.MainBalanceCode = from.MainBalanceCode;
            to.DeviceType = from.DeviceType;
            to.IsMain = from.IsMain;
            to.Password = from.Password;
        }

        Unit Create(Account account, Unit device)
        {
            var unit = new Unit { DeviceId = ++lastDeviceId, Owner = account };
            Copy(device, unit);
            Devices.Add(unit);
            return unit;
        }

        Unit Find(Account account, long deviceId) => Devices.FirstOrDefault(d => d.Owner == account && d.DeviceId == deviceId);

        /// <summary>The login sync: the phone's devices are added or updated (matched by id, else by IMEI).</summary>
        IResult Sync(Account account, List<Unit> devices)
        {
            lock (Gate)
            {
                int added = 0, updated = 0;
                var errors = new Dictionary<string, string>();
                foreach (var device in devices)
                {
                    var self = Find(account, device.DeviceId) ?? Devices.FirstOrDefault(d => d.Owner == account && d.Number == device.Number);
                    var code = Check(account, device, self);
                    if (code != 0)
                        errors[device.Number ?? ""] = code.ToString();
                    else if (self != null)
                    {
                        Copy(device, self);
                        updated++;
                    }
                    else
                    {
                        Create(account, device);
                        added++;
                    }
                }
                var held = Devices.Where(d => d.Owner == account).ToList();
                return Json(new { Data = new { Success = true, AddedDevices = added, UpdatedDevices = updated, Devices = held, Errors = errors } });
            }
        }

        IResult List(Account account)
        {
            lock (Gate)
                return Json(new { Success = true, Data = Devices.Where(d => d.Owner == account).ToList() });
        }

        IResult Add(Account account, Unit device)
        {
            lock (Gate)
            {
                var code = Check(account, device, null);
                if (code != 0)
                    return Failure(CheckMessages[code], code);
                return Json(new { Success = true, Data = Create(account, device) });
            }
        }

        IResult Edit(Account account, Unit device)
        {
            lock (Gate)
            {
                var self = Find(account, device.DeviceId);
                if (self == null)
                    return Failure("The device is not found.");
                var code = Check(account, device, self);
                if (code != 0)
                    return Failure(CheckMessages[code], code);
                Copy(device, self);
                return Json(new { Success = true });
            }
        }

        IResult Get(Account account, long deviceId)
        {
            lock (Gate)
            {
                var self = Find(account, deviceId);
                return self == null ? Failure("The device is not found.") : Json(new { Success = true, Data = self });
            }
        }

        IResult Delete(Account account, long deviceId)
        {
            lock (Gate)
            {
                var self = Find(account, deviceId);
                if (self == null)
                    return Failure("The device is not found.");
                Devices.Remove(self);
                return Json(new { Success = true });
            }
        }

        async Task Socket(HttpContext context)
        {
            var account = AccountOf(context.Request.Query["token"]);
            if (!context.WebSockets.IsWebSocketRequest || account == null)
            {
                context.Response.StatusCode = account == null ? 401 : 400;
                return;
            }
            var protocol = context.WebSockets.WebSocketRequestedProtocols.Contains("ws") ? "ws" : null;
            var socket = await context.WebSockets.AcceptWebSocketAsync(protocol);
            var entry = (socket, account, new SemaphoreSlim(1));
            lock (Gate)
                sockets.Add(entry);
            try
            {
                var buffer = new byte[8192];
                var text = new StringBuilder();
                while (socket.State == WebSocketState.Open)
                {
                    var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        break;
                    }
                    text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    if (!result.EndOfMessage)
                        continue;
                    var answers = Answer(account, text.ToString());
                    text.Clear();
                    await Task.Delay(DeviceAnswerTime);
                    foreach (var (type, message) in answers)
                        await Send(entry, type, message);
                }
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                lock (Gate)
                    sockets.Remove(entry);
            }
        }

        async Task Send((WebSocket socket, Account account, SemaphoreSlim sending) to, int type, object message)
        {
            var frame = JsonConvert.SerializeObject(new { to.account.UserId, MessageType = type, Message = JsonConvert.SerializeObject(message) });
            await to.sending.WaitAsync();
            try
            {
                await to.socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(frame)), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException)
            {
            }
            finally
            {
                to.sending.Release();
            }
        }

        /// <summary>
        /// Carries out one request on the device it names and gives the answers, as type and model;
        /// ResultWithError codes: "01" the request failed, "02" not a device of this account.
        /// </summary>
        List<(int, object)> Answer(Account account, string frame)
        {
            try
            {
                var envelope = JObject.Parse(frame);
                return Carry(account, (int)envelope["MessageType"], JObject.Parse((string)envelope["Message"]));
            }
            catch (Exception e) when (e is JsonException || e is ArgumentException || e is InvalidCastException || e is InvalidOperationException || e is FormatException)
            {
                return new List<(int, object)> { (Error, new { ErrorText = "01" }) };
            }
        }

        List<(int, object)> Carry(Account account, int type, JObject m)
        {
            var answers = new List<(int, object)>();
            var fail = new List<(int, object)> { (Error, new { ErrorText = "01" }) };
            lock (Gate)
            {
                if (type == Authorization)
                {
                    var known = Devices.Any(d => d.Owner == account && d.Number == (string)m["UserName"] && d.Password == (string)m["Password"]);
                    return known ? new List<(int, object)> { (Authorization, new { Success = true }) } : fail;
                }
                var unit = Find(account, (long?)m["DeviceId"] ?? 0);
                if (unit == null)
                    return new List<(int, object)> { (Error, new { ErrorText = "02" }) };
                switch (type)
                {
                    case GetDeviceState:
                        answers.Add((type, new
                        {
                            unit.IsArmed, InputsStates = unit.Inputs, OutputsStates = unit.Outputs, SensorStates = unit.TempSensors,
                            unit.PowerStateOn, unit.NetworkType, unit.NetworkSignalLevel,
                            PowerOnName = "Mains", PowerAkbName = "Battery", PowerOffName = "No power", IsPowerMain = unit.PowerStateOn == 1
                        }));
                        break;
                    case Arm:
                        unit.IsArmed = (bool)m["IsArm"];
                        answers.Add((type, new { unit.IsArmed }));
                        break;
                    case GetSimBalance:
                        answers.Add((type, new { unit.Balance }));
                        break;
                    case InputOn:
                        {
                            var input = unit.Inputs.FirstOrDefault(i => i.Number == (int)m["Number"] && i.InputType == (bool)m["InputType"]);
                            if (input == null)
                                return fail;
                            input.IsOn = (int)m["IsOn"];
                            answers.Add((type, new { input.Number, input.IsOn }));
                            break;
                        }
                    case TempSensorOn:
                        {
                            var sensor = unit.TempSensors.FirstOrDefault(s => s.Number == (int)m["Number"]);
                            if (sensor == null)
                                return fail;
                            sensor.IsOn = (int)m["IsOn"];
                            answers.Add((type, new { sensor.Number, sensor.IsOn }));
                            break;
                        }
                    case Control24On:
                        foreach (var request in m["Inputs"] ?? new JArray())
                        {
                            var inputs = unit.Inputs.Where(i => i.Number == (int)request["Id"]).ToList();
                            if (inputs.Count == 0)
                                return fail;
                            inputs.ForEach(i => i.IsControl24On = (int)request["IsOn"] == 1);
                            answers.Add((type, new { Number = (int)request["Id"], IsOn = (int)request["IsOn"] }));
                        }
                        break;
                    case OutputOn:
                        {
                            var output = unit.Outputs.FirstOrDefault(o => o.Number == (int)m["Number"]);
                            if (output == null)
                                return fail;
                            output.IsOn = (int)m["IsOn"];
                            if ((bool?)m["IsOnTime"] == true && output.IsOn != 0)
                                output.OffAt = DateTime.Now + m["Time"].ToObject<TimeSpan>();
                            answers.Add((type, new { output.Number, output.IsOn }));
                            break;
                        }
                    case GetTemperature:
                        {
                            var sensor = unit.TempSensors.FirstOrDefault(s => s.Number == (int)m["Number"]);
                            if (sensor == null)
                                return fail;
                            answers.Add((type, new { sensor.Number, Degree = sensor.ActualDegree }));
                            break;
                        }
                    case SetTemperature:
                        {
                            var sensor = unit.TempSensors.FirstOrDefault(s => s.Number == (int)m["Number"]);
                            if (sensor == null)
                                return fail;
                            sensor.SetDegree = (bool)m["IsPositive"] ? (int)m["Degree"] : -(int)m["Degree"];
                            answers.Add((type, new { Success = true }));
                            break;
                        }
                    case UpdatePhoneNumber:
                        {
                            var position = (int)m["Position"];
                            if (position < 1 || position > unit.Phones.Length)
                                return fail;
                            unit.Phones[position - 1] = (string)m["Phone"];
                            answers.Add((type, new { })); // SaveChangeResult: a save answers no data
                            break;
                        }
                    case GetSettings6:
                        answers.Add((type, unit.Settings));
                        break;
                    case SetSettings6:
                        foreach (var setting in unit.Settings.Properties().ToList())
                            if (m[setting.Name] != null)
                                unit.Settings[setting.Name] = m[setting.Name];
                        answers.Add((type, new { Success = true }));
                        break;
                    case SetInputSettings:
                        {
                            var input = unit.Inputs.FirstOrDefault(i => i.Number == (int)m["Number"] && i.InputType == (bool)m["InputType"]);
                            if (input == null)
                                return fail;
                            input.Name = (string)m["Name"];
                            input.Type = (int)m["Type"];
                            input.NormStateName = (string)m["NormStateName"];
                            input.AlarmStateName = (string)m["AlarmStateName"];
                            input.IsControl24On = (bool)m["IsControl24On"];
                            input.Settings = m;
                            answers.Add((type, new { })); // SaveChangeResult
                            break;
                        }
                    default:
                        return fail;
                }
            }
            return answers;
        }

        /// <summary>A device's sensor reports: its state is set and an Alarm goes to the sockets of its account.</summary>
        async Task<IResult> RaiseAlarm(JObject alarm)
        {
            var sensorAlarm = new
            {
                Number = (int)alarm["Number"], IsOn = (int?)alarm["IsOn"] ?? 3, Message = (string)alarm["Message"] ?? "Alarm",
                SensorType = (int)alarm["SensorType"], DeviceId = (int)alarm["DeviceId"]
            };
            List<(WebSocket, Account, SemaphoreSlim)> targets;
            lock (Gate)
            {
                var unit = Devices.FirstOrDefault(d => d.DeviceId == sensorAlarm.DeviceId);
                if (unit == null)
                    return Failure("The device is not found.");
                // SensorType: 1 output, 2 input, 3 temperature sensor.
                foreach (var input in unit.Inputs.Where(i => sensorAlarm.SensorType == 2 && i.Number == sensorAlarm.Number))
                    input.IsOn = sensorAlarm.IsOn;
                foreach (var output in unit.Outputs.Where(o => sensorAlarm.SensorType == 1 && o.Number == sensorAlarm.Number))
                    output.IsOn = sensorAlarm.IsOn;
                foreach (var sensor in unit.TempSensors.Where(s => sensorAlarm.SensorType == 3 && s.Number == sensorAlarm.Number))
                    sensor.IsOn = sensorAlarm.IsOn;
                targets = sockets.Where(s => s.account == unit.Owner).ToList();
            }
            foreach (var target in targets)
                await Send(target, Alarm, sensorAlarm);
            return Json(new { Success = true, Sockets = targets.Count });
        }
    }
}
