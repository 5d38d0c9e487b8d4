/*
 * Keeps a websocket connection to the server open while the app is active, then sends device
 * commands over it and turns replies into local state changes. The constructor subscribes to app
 * sleep and resume and starts a background loop. Every 30 seconds the loop calls
 * RefreshChatsAndBulletinBoards, which opens a connection when none is open, or closes it when the
 * app is SMS-only, has no auth token or has no device. Send wraps a request in a SocketMessage
 * envelope. Incoming messages are parsed under a lock, applied through DataHelper, and passed to
 * the static MessagesReceived event. Close signals the loop to end, and the loop then closes the
 * socket.
 */
using AutoMapper;
using AutoMapper.Configuration;
using Newtonsoft.Json;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Core;
using Core.Services;
using Acr.UserDialogs;
using Core.Logging;
using Websockets;
using Device = Xamarin.Forms.Device;

namespace obsaTec.Services
{
	public class SocketHelper
	{
		/// <summary>
		/// Static, so every SocketHelper instance shares it. It keeps socket cleanup and message
		/// handling from running at the same time.
		/// </summary>
		static readonly object lockObj = new object();
		IWebSocketConnection socket;
		public long UserId { get; private set; }
		/// <summary>
		/// A signaled state means the loop is stopped. It starts signaled so that the first Open
		/// can start the loop.
		/// </summary>
		readonly EventWaitHandle isStopped = new EventWaitHandle(true, EventResetMode.ManualReset);

		/// <summary>
		/// 0 hours, 0 minutes and 30 seconds: the pause between connection checks.
		/// </summary>
		static TimeSpan SleepInterval = new TimeSpan(0, 0, 30);
		/// <summary>
		/// Static, so handlers receive replies from any instance. The payload type depends on the
		/// message type (for example ArmResult, the balance value, a bool, or ResultWithError), so
		/// handlers must check the type.
		/// </summary>
		public static event SocketEventHandler MessagesReceived;
		DateTime lastDing = DateTime.Now;
		ISoundService soundService;

		/// <summary>
		/// The loop begins as soon as the object is built, and the app-event subscriptions are
		/// never removed.
		/// </summary>
		public SocketHelper()
		{
			Init();
		}

		void Init()
		{
			App.Instance.Sleeping += App_Sleeping;
			App.Instance.Resuming += App_Resuming;
			soundService = DependencyService.Get<ISoundService>();
			Open();
		}

		public void Close()
		{
			stopLoop();
		}

		public void Open()
		{
			// WaitOne(0) only tests the state without blocking. A second Open while the loop runs
			// sees the handle unsignaled and does not start another loop.
			if (isStopped.WaitOne(0))
			{
				isStopped.Reset();
				startLoop();
			}
		}

		void App_Sleeping(object sender, EventArgs e)
		{
			Close();
		}

		void App_Resuming(object sender, EventArgs e)
		{
			// SMS-only mode keeps the socket closed after resume.
			if (!App.Instance.UseOnlySMS)
				Open();
		}

		void stopLoop()
		{
			isStopped.Set();
		}

		void startLoop()
		{
			// Runs on a thread-pool task, so the connection work stays off the caller's thread.
			Task.Run(async () =>
			{
				while (!isStopped.WaitOne(0))
				{
					await RefreshChatsAndBulletinBoards();
					// Sleeps up to SleepInterval, but returns at once when Close signals the
					// handle. This lets the loop end without waiting out the full 30 seconds.
					isStopped.WaitOne(SleepInterval);
				}

				// The socket is closed only after the loop exits, which is how Close and app sleep
				// shut the connection.
				if (socket != null && socket.IsOpen)
				{
					socket.Close();
				}
			});
		}

		void CreateSocketConnection()
		{
			try
			{
				// Detaches this helper's handlers from any previous socket first, so that events
				// from the old connection stop reaching this helper.
				CleanupSocket();
				socket = WebSocketFactory.Create();
				socket.OnOpened += Connection_OnOpened;
				socket.OnMessage += Connection_OnMessage;
				socket.OnClosed += Socket_OnClosed;
				socket.OnError += Socket_OnError;
				socket.OnLog += Socket_OnLog;
				socket.OnDispose += Socket_OnDispose;
			}
			catch (Exception ex)
			{
				Core.Logging.Logger.LogException(ex);
			}
		}

		void Socket_OnError(string obj)
		{
			Core.Logging.Logger.Track($"Web socket connection ERROR: {obj}");
			CleanupSocket();
		}

		/// <summary>
		/// Unhooks every handler that CreateSocketConnection attached. It is called from the error
		/// and closed events as well as before a new connection.
		/// </summary>
		void CleanupSocket()
		{
			lock (lockObj)
			{
				if (socket == null)
					return;

				socket.OnOpened -= Connection_OnOpened;
				socket.OnMessage -= Connection_OnMessage;
				socket.OnClosed -= Socket_OnClosed;
				socket.OnError -= Socket_OnError;
				socket.OnLog -= Socket_OnLog;
				socket.OnDispose -= Socket_OnDispose;

				// Only on iOS is the socket also disposed and the field cleared. On other
				// platforms the field keeps the old object, whose IsOpen then decides whether the
				// loop reconnects.
				Device.OnPlatform(iOS: () =>
				{
					socket.Dispose();
					socket = null;
				});
			}
		}

		void Socket_OnLog(string obj)
		{
			Core.Logging.Logger.Track($"Web socket connection LOG : {obj}");
		}

		void Socket_OnDispose(IWebSocketConnection obj)
		{
			Core.Logging.Logger.Track($"Web socket connection DISPOSED");
		}

		void Connection_OnOpened()
		{
			Core.Logging.Logger.Track($"Web socket connection opened");
		}

		/// <summary>
		/// Every incoming message is logged in full before it is handled.
		/// </summary>
		void Connection_OnMessage(string msg)
		{
			Core.Logging.Logger.Track($"Socket Message {msg}");
			HandleSocketMessage(msg);
		}

		void Socket_OnClosed()
		{
			Core.Logging.Logger.Track($"Web socket connection CLOSED");
			CleanupSocket();
		}

		void EstablishWebSocket()
		{
			CreateSocketConnection();
			// Config.WebSocketConn is a format string, and the current auth token fills its first
			// placeholder.
			var conn = string.Format(Config.WebSocketConn, ObsaTecAPI.Instance.AuthToken);
			socket.Open(conn, "ws");
		}
		void EstablishWebSocket(DateTime lastRun)
		{
			CreateSocketConnection();
			var conn = string.Format(Config.WebSocketConn, ObsaTecAPI.Instance.AuthToken, lastRun.ToString("O"));
			socket.Open(conn, "ws");
		}

		public async Task RefreshChatsAndBulletinBoards(bool isRefreshBulletins = true, bool forceSocketUpdate = false)
		{
			// Without websocket use, a token or a selected device, no connection is kept: an open
			// socket is closed and nothing is opened.
			if (App.Instance.UseOnlySMS || string.IsNullOrWhiteSpace(ObsaTecAPI.Instance.AuthToken) || App._deviceId == 0)
			{
				if (socket != null && socket.IsOpen)
				{
					socket.Close();
				}
				return;
			}

			// forceSocketUpdate rebuilds the connection even when the current one is open, which it closes.
			if ((socket == null || !socket.IsOpen) || forceSocketUpdate)
			{
				if (forceSocketUpdate && socket != null && socket.IsOpen)
				{
					CleanupSocket();
					socket.Close();
				}
				EstablishWebSocket();
			}

			return;
		}

		/// <summary>
		/// A previousDateTime equal to default(DateTime) means there is no earlier run. The start
		/// time then becomes the current UTC time minus DaysToKeepChat days; for example, with 7
		/// days it is one week before now.
		/// </summary>
		DateTime GetLastRunDateTime(DateTime previousDateTime, string lastUpdateKey)
		{
			var lastRun = previousDateTime;
			if (lastRun == default(DateTime))
			{
				lastRun = DateTime.UtcNow;
				lastRun = lastRun.AddDays(-1 * Config.Instance.DaysToKeepChat); // number of days to get chat messages for
			}

			var str = "";
			if (!string.IsNullOrWhiteSpace(str) && str != "0001-01-01T00:00:00")
			{
				DateTime.TryParse(str, out lastRun);
				lastRun = lastRun.AddSeconds(-10);
			}
			return lastRun;
		}

		/// <summary>
		/// Drops the message with only a log entry when there is no open socket. Nothing is queued
		/// for later.
		/// </summary>
		internal void Send(IBaseSocketReq data, SocketMessageType messageType)
		{
			if (socket == null || !socket.IsOpen)
			{
				Core.Logging.Logger.Track($"WARNING : websocket was disconnected");
				return;
			}

			string msg = "";
			// Every outgoing request is stamped with the current server-side device id before it
			// is serialized.
			data.SetDeviceId(App._deviceServerId);
			// The data object must be of the type paired with its message type, because GetMessage
			// casts it and a mismatch throws InvalidCastException. GetSettings6 reuses the
			// DeviceStateReq type.
			switch (messageType)
			{
				case SocketMessageType.Authorization: msg = GetMessage<AuthorizationModel>(data, messageType); break;
				case SocketMessageType.Arm: msg = GetMessage<Arm>(data, messageType); break;
				case SocketMessageType.GetSimBalance: msg = GetMessage<BalanceRequest>(data, messageType); break;
				case SocketMessageType.InputOn: msg = GetMessage<InputOn>(data, messageType); break;
				case SocketMessageType.TempSensorOn: msg = GetMessage<TemperatureSensorOn>(data, messageType); break;
				case SocketMessageType.Control24On: msg = GetMessage<Control24OnReq>(data, messageType); break;
				case SocketMessageType.OutputOn: msg = GetMessage<OutputOn>(data, messageType); break;
				case SocketMessageType.GetTemperature: msg = GetMessage<GetTemperature>(data, messageType); break;
				case SocketMessageType.SetTemperature: msg = GetMessage<SetTemperatureReq>(data, messageType); break;
				case SocketMessageType.GetDeviceState: msg = GetMessage<DeviceStateReq>(data, messageType); break;
				case SocketMessageType.UpdatePhoneNumber: msg = GetMessage<SavePhoneReq>(data, messageType); break;
				case SocketMessageType.GetSettings6: msg = GetMessage<DeviceStateReq>(data, messageType); break;
				case SocketMessageType.SetSettings6: msg = GetMessage<DeviceEditSettingsReq6>(data, messageType); break;
				case SocketMessageType.SetInputSettings: msg = GetMessage<InputSettings>(data, messageType); break;
				// Types with no case here, such as Alarm or Error, cannot be sent and are only
				// logged.
				default: Core.Logging.Logger.Track($"Error : message cannot be identified"); return;
			}

			socket.Send(msg);
		}

		/// <summary>
		/// The payload is serialized twice. The inner JSON becomes a string inside the envelope,
		/// along with UserId and the message type as a byte.
		/// </summary>
		private string GetMessage<T>(object data, SocketMessageType messageType)
		{
			return JsonConvert.SerializeObject(new SocketMessage
			{
				UserId = UserId,
				MessageType = (byte)messageType,
				Message = JsonConvert.SerializeObject((T)data),
			});
		}

		/// <summary>
		/// Parses the envelope and then its inner JSON string according to the message type. It
		/// applies the result to local data where there is a handler, and raises MessagesReceived
		/// with the parsed object.
		/// </summary>
		private void HandleSocketMessage(string msg)
		{
			if (string.IsNullOrEmpty(msg))
			{
				return;
			}
			// Holding the shared lock means messages are handled one at a time, and never during
			// socket cleanup.
			lock (lockObj)
			{
				try
				{
					SocketMessage message = JsonConvert.DeserializeObject<SocketMessage>(msg);
					if (message == null)
					{
						Core.Logging.Logger.Track($"ERROR : Socket Message failed to deserialize!!!");
						return;
					}
					var type = (SocketMessageType)message.MessageType;
					var messageObj = message.Message.ToString();
					switch (type)
					{
						case SocketMessageType.Authorization:
							{
								// The only place UserId is set. Requests sent before an
								// Authorization reply carry UserId 0.
								UserId = message.UserId;
								return;
							}
						case SocketMessageType.Arm:
							{
								var res = JsonConvert.DeserializeObject<ArmResult>(messageObj);
								// Stores the armed state before notifying listeners, so any page
								// that rereads the data sees the new value.
								DataHelper.Instance.DeviceArm(res.IsArmed);
								MessagesReceived?.Invoke(res);
								return;
							}
						case SocketMessageType.GetSimBalance:
							{
								var res = JsonConvert.DeserializeObject<BalanceResult>(messageObj);
								var balance = res.Balance;
								MessagesReceived?.Invoke(balance);
								return;
							}
						case SocketMessageType.Alarm:
							{
								var res = JsonConvert.DeserializeObject<SensorAlarm>(messageObj);
								DataHelper.Instance.SetAlarm(res);
								// The log text joins the sensor type, number and message with
								// spaces.
								DataHelper.Instance.SaveNewEvent(App._deviceId, new LogEvents { EventText = $"{ res.SensorType} { res.Number} { res.Message}" });
								MessagesReceived?.Invoke(res);
								return;
							}
						case SocketMessageType.Control24On:
							{
								var result = JsonConvert.DeserializeObject<SensorOnRes>(messageObj);
								// The property name is passed as a string, so it must match a
								// column of the Inputs table.
								DataHelper.Instance.SensorIsOn<Inputs>(nameof(Inputs), result, "IsControl24On");
								MessagesReceived?.Invoke(result);
								return;
							}
						case SocketMessageType.GetSettings6:
							{
								var ds = JsonConvert.DeserializeObject<DeviceSettings>(messageObj);
								DataHelper.Instance.SaveDeviceSettings(App._deviceId, ds);
								MessagesReceived?.Invoke(ds);
								return;
							}
						case SocketMessageType.GetTemperature:
							{
								var resData = JsonConvert.DeserializeObject<TemperatureSensorInfo>(messageObj);
								DataHelper.Instance.ActualTemp(resData);
								MessagesReceived?.Invoke(resData);
								return;
							}
						case SocketMessageType.GetDeviceState:
							{
								var result = JsonConvert.DeserializeObject<DeviceStateRes>(messageObj);
								MessagesReceived?.Invoke(result);
								return;
							}
						case SocketMessageType.TempSensorOn:
							{
								var result = JsonConvert.DeserializeObject<SensorOnRes>(messageObj);
								DataHelper.Instance.SensorIsOn<TemperatureSensors>(nameof(TemperatureSensors), result, "IsOn");
								MessagesReceived?.Invoke(result);
								return;
							}
						case SocketMessageType.InputOn:
							{
								var result = JsonConvert.DeserializeObject<SensorOnRes>(messageObj);
								// The reply names no input type, and wired and wireless inputs share
								// numbers: the page that asked saves its own input's row.
								MessagesReceived?.Invoke(result);
								return;
							}
						case SocketMessageType.OutputOn:
							{
								var result = JsonConvert.DeserializeObject<SensorOnRes>(messageObj);
								DataHelper.Instance.SensorIsOn<Outputs>(nameof(Outputs), result, "State");
								MessagesReceived?.Invoke(result);
								return;
							}
						case SocketMessageType.SetSettings6:
							{
								bool success = JsonConvert.DeserializeObject<ResponceResult>(messageObj).Success;
								// Settings6 gets only the success flag. The settings themselves
								// are not part of this reply.
								DataHelper.Instance.SetSuccess<Settings6>(nameof(Settings6), success);
								MessagesReceived?.Invoke(success);
								return;
							}
						case SocketMessageType.SetTemperature:
							{
								// The reply names no sensor: the page that sent the request marks its row.
								MessagesReceived?.Invoke(JsonConvert.DeserializeObject<ResponceResult>(messageObj));
								return;
							}
						case SocketMessageType.Error:
							{
								var result = JsonConvert.DeserializeObject<ResultWithError>(messageObj);
								MessagesReceived?.Invoke(result);
								return;
							}
						default:
							Core.Logging.Logger.Track($"WARNING : Unknown socket message type : {message.MessageType}");
							break;
					}
				}
				catch (Exception ex)
				{
					// Any parse or handling failure is logged and swallowed, so a bad message does
					// not stop later messages from being handled.
					Core.Logging.Logger.LogException(ex);
				}
				return;
			}
		}
	}
}
