/*
 * Persists device, input, output, temperature-sensor, phone, alarm, event and account data in
 * SQLite tables and converts between those table rows and the app's state and settings models with
 * AutoMapper. Callers reach it through the lazily built Instance, whose first read creates the
 * tables and then builds the mapper that every instance method relies on. Most save methods follow
 * one pattern: look up existing rows by a key, insert mapped rows when nothing is found, or else
 * map the incoming model onto the stored rows and update them. When a device id of 0 is passed,
 * several methods use App._deviceId, and the direct column updates near the end target that
 * current device too.
 */
using AutoMapper;
using Core.Data;
using obsaTec.Database.Models;
using obsaTec.Enums;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using obsaTec.Models.SocketModels;
using obsaTec.Models;
using AutoMapper.Configuration;
using System.Linq.Expressions;

namespace obsaTec.Database
{
    public class DataHelper
    {
        #region Private members

        /// <summary>
        /// Shared by all instances and assigned only inside the Instance getter, so any instance
        /// method that maps data depends on Instance having been read at least once first.
        /// </summary>
        private static IMapper Mapper;

        #endregion
        private static DataHelper instance;
        /// <summary>
        /// The first read creates the instance, runs InitDataLayer to create the tables, and only
        /// then builds the mapper. Later reads return the same object without repeating that setup.
        /// </summary>
        public static DataHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DataHelper();
                    instance.InitDataLayer();
                    Mapper = new MapperConfiguration(InitializeMappings).CreateMapper();
                }
                return instance;
            }
        }

        /// <summary>
        /// Creates each listed table with an auto-increment primary key, so newly inserted rows get
        /// Ids starting at 1. The Id &gt; 0 filters further down depend on this.
        /// </summary>
        private void InitDataLayer()
        {
            DataManager<Outputs>.Instance.CreateTable(CreateFlags.AutoIncPK);
            DataManager<TemperatureSensors>.Instance.CreateTable(CreateFlags.AutoIncPK);
            DataManager<Inputs>.Instance.CreateTable(CreateFlags.AutoIncPK);
            DataManager<Devices>.Instance.CreateTable(CreateFlags.AutoIncPK);
            DataManager<Settings6>.Instance.CreateTable(CreateFlags.AutoIncPK);
            DataManager<LogEvents>.Instance.CreateTable(CreateFlags.AutoIncPK);
            DataManager<AspNetUsers>.Instance.CreateTable(CreateFlags.AutoIncPK);
            DataManager<OutputAlarms>.Instance.CreateTable(CreateFlags.AutoIncPK);
            DataManager<Models.TemperatureSensors>.Instance.CreateTable(CreateFlags.AutoIncPK);
        }

        /// <summary>
        /// A null user is replaced by a blank AspNetUsers, which is then inserted. An Id above 0 is
        /// taken to mean the row already exists and gets updated, while 0 or below leads to an
        /// insert.
        /// </summary>
        public static void CreateOrUpdateUser(AspNetUsers user)
        {
            var u = user ?? new AspNetUsers();
            if (u.Id > 0)
            {
                DataManager<AspNetUsers>.Instance.UpdateEntry(u);
            }
            else
            {
                DataManager<AspNetUsers>.Instance.InsertEntry(u);
            }
        }

        /// <summary>
        /// Registers mappings in both directions between database rows and app models. The save
        /// methods use the model-to-row direction to copy onto existing rows, and the getters use
        /// the row-to-model direction.
        /// </summary>
        public static void InitializeMappings(IMapperConfigurationExpression cf)
        {
            cf.CreateMap<Devices, DeviceState>();
            cf.CreateMap<Outputs, OutputState>();
            cf.CreateMap<TemperatureSensors, SensorState>();
            cf.CreateMap<Inputs, InputState>();
            cf.CreateMap<Settings6, DeviceSettings>();
            cf.CreateMap<AspNetUsers, AccountInformation>();
            cf.CreateMap<OutputAlarms, OutputAlarm>();
            cf.CreateMap<Phones, Phone>();
            cf.CreateMap<Device, Devices>();
            cf.CreateMap<DeviceState, Devices>();
            cf.CreateMap<DeviceStateRes, Devices>();
            cf.CreateMap<OutputState, Outputs>();
            cf.CreateMap<SensorState, TemperatureSensors>();
            cf.CreateMap<InputState, Inputs>();
            cf.CreateMap<DeviceSettings, Settings6>();
            cf.CreateMap<AccountInformation, AspNetUsers>();
            cf.CreateMap<OutputAlarm, OutputAlarms>();
            cf.CreateMap<Phone, Phones>();
            cf.CreateMap<TempSensorSettings, TemperatureSensors>();
            cf.CreateMap<InputSettings, Inputs>();
            cf.CreateMap<TemperatureSensors, TempSensorSettings>();

            cf.CreateMap<OutputSettings, Outputs>();
            cf.CreateMap<Outputs, OutputSettings>();

            cf.CreateMap<Inputs, InputSettings>();
            // Outputs keep their times as whole seconds.
            cf.CreateMap<TimeSpan, int>().ConvertUsing(t => (int)t.TotalSeconds);
            // The reverse of the converter above. For example, a stored 90 becomes a TimeSpan of 1
            // minute 30 seconds, and a TimeSpan of 90.7 seconds is stored as 90 because the cast
            // to int truncates.
            cf.CreateMap<int, TimeSpan>().ConvertUsing(s => TimeSpan.FromSeconds(s));
            // IsPeriodActive on the result model is left out of the mapping, so it keeps its
            // default value after mapping.
            cf.CreateMap<TemperatureSensorSchedules, TemperatureSensorScheduleResult>()
                .ForMember(tss => tss.IsPeriodActive, tssr => tssr.Ignore());
            cf.CreateMap<TemperatureSensorScheduleResult, TemperatureSensorSchedules>();
        }

        /// <summary>
        /// Reads the first schedule row for the sensor and maps it into res.
        /// </summary>
        internal TemperatureSensorScheduleResult GetTemperatureSensorSchedule(int tempSensorId)
        {
            var res = Mapper.Map<TemperatureSensorSchedules, TemperatureSensorScheduleResult>(DataManager<TemperatureSensorSchedules>.Instance.GetEntries(sh => sh.SensorId == tempSensorId).FirstOrDefault());
            return null;
        }

        internal DeviceSettings GetDeviceSettings(int deviceId)
        {
            // Finds the settings row by device id rather than by its own key, so each device is
            // expected to have one Settings6 row.
            return Mapper.Map<Settings6, DeviceSettings>(DataManager<Settings6>.Instance.FindEntry(x => x.DeviceId == deviceId));
        }

        /// <summary>
        /// Insert-or-update keyed on DeviceId. On insert, DeviceId is set after mapping so the new
        /// row is tied to the requested device no matter what the mapped model carried.
        /// </summary>
        internal void SaveDeviceSettings(int deviceId, DeviceSettings deviceSettings)
        {
            var dbEntry = DataManager<Settings6>.Instance.FindEntry(x => x.DeviceId == deviceId);
            if (dbEntry == null)
            {
                dbEntry = Mapper.Map<Settings6>(deviceSettings);
                dbEntry.DeviceId = deviceId;
                DataManager<Settings6>.Instance.InsertEntry(dbEntry);
            }
            else
            {
                Mapper.Map(deviceSettings, dbEntry);
                DataManager<Settings6>.Instance.UpdateEntry(dbEntry);
            }
        }

        /// <summary>
        /// Keeps one schedule per sensor, keyed on SensorId. The insert branch returns early, and
        /// only the update branch reaches the UpdateEntry call after the if.
        /// </summary>
        internal void SaveTemperatureSensorSchedule(int tempSensorId, TemperatureSensorScheduleResult temperatureSensorSchedule)
        {
            var dbEntry = DataManager<TemperatureSensorSchedules>.Instance.GetEntries(ts => ts.SensorId == tempSensorId).FirstOrDefault();
            if (dbEntry == null)
            {
                dbEntry = Mapper.Map<TemperatureSensorSchedules>(temperatureSensorSchedule);
                dbEntry.SensorId = tempSensorId;
                DataManager<TemperatureSensorSchedules>.Instance.InsertEntry(dbEntry);
                return;
            }
            else
            {
                Mapper.Map(temperatureSensorSchedule, dbEntry);
            }
            DataManager<TemperatureSensorSchedules>.Instance.UpdateEntry(dbEntry);
        }

        /// <summary>
        /// Looks up the input by its own row Id, not by device. When no row exists, a blank Inputs
        /// is mapped instead, so each phone list comes back as eight false values.
        /// </summary>
        internal InputSettings GetInputSettings(int inputSensorId)
        {
            var dbEntry = DataManager<Inputs>.Instance.FindEntry(x => x.Id == inputSensorId);
            if (dbEntry == null)
            {
                dbEntry = new Inputs();
            }
            var mapped = Mapper.Map<InputSettings>(dbEntry);
            // The phone choices are stored as strings of '1' and '0' characters, so they are
            // converted by hand here rather than by the mapper.
            mapped.SendSmsDuringAlarmPhones = ConvertStringToPhonesChoice(dbEntry.PhonesSendSmsDuringAlarm);
            mapped.SendMmsDuringAlarmPhones = ConvertStringToPhonesChoice(dbEntry.PhonesSendMmsDuringAlarm);
            mapped.VoiceCallPhones = ConvertStringToPhonesChoice(dbEntry.PhonesVoiceCall);
            mapped.SendSmsIfServerUnavailablePhones = ConvertStringToPhonesChoice(dbEntry.PhonesSendSmsIfServerUnavailable);
            return mapped;
        }

        public List<TempSensorSettings> GetTempSensorSettings(long deviceId)
        {
            return Mapper.Map<List<TemperatureSensors>, List<TempSensorSettings>>(DataManager<TemperatureSensors>.Instance.GetEntries(x => x.DeviceId == deviceId));
        }

        /// <summary>
        /// Finds the stored sensor by device and sensor Number. The insert path stamps DeviceId and
        /// returns, and the update path maps onto the found row before falling through to
        /// UpdateEntry.
        /// </summary>
        public void SaveTempSensorSettings(long deviceId, TempSensorSettings tempSensorSettings)
        {
            var dbSensor = DataManager<TemperatureSensors>.Instance.GetEntries(ts => ts.DeviceId == deviceId && ts.Number == tempSensorSettings.Number).FirstOrDefault();
            if (dbSensor == null)
            {
                dbSensor = Mapper.Map<TemperatureSensors>(tempSensorSettings);
                dbSensor.DeviceId = deviceId;
                DataManager<TemperatureSensors>.Instance.InsertEntry(dbSensor);
                return;
            }
            else
                Mapper.Map(tempSensorSettings, dbSensor);

            DataManager<TemperatureSensors>.Instance.UpdateEntry(dbSensor);
        }

        /// <summary>
        /// Wraps the single setting in a one-item list. It therefore takes the same insert-all or
        /// update-all path as SaveInputsSettings.
        /// </summary>
        public void SaveInputSettings(int deviceId, InputSettings inputSettings)
        {
            SaveInputsSettings(deviceId, new List<InputSettings> { inputSettings });
        }

        public void SaveInputsSettings(int deviceId, List<InputSettings> sensorSettings)
        {
            // Decides between two paths for the whole device: insert every setting when the device
            // has no stored inputs, otherwise map onto the rows already stored.
            var dbEntries = DataManager<Inputs>.Instance.GetEntries(ts => ts.DeviceId == deviceId);
            if (dbEntries == null || dbEntries.Count == 0)
            {
                // DeviceId and UpdatedOn are written onto the caller's setting objects before
                // mapping so that they carry over into the new rows. This changes the objects that
                // were passed in.
                sensorSettings.ForEach(obj =>
                {
                    obj.DeviceId = deviceId;
                    obj.UpdatedOn = DateTime.Now;
                });
                dbEntries = Mapper.Map< List<InputSettings>, List<Inputs>>(sensorSettings);
                // Runs after the mapper so the phone strings built from the bool lists are the
                // values that get saved.
                MapPhoneChoices(sensorSettings, dbEntries);
                DataManager<Inputs>.Instance.InsertEntriesList(dbEntries);
            }
            else
            {
                Mapper.Map(sensorSettings, dbEntries);
                MapPhoneChoices(sensorSettings, dbEntries);
                DataManager<Inputs>.Instance.UpdateEntriesList(dbEntries);
            }
        }

        /// <summary>
        /// Pairs the two lists by index, so inputsSettings must have at least as many items as
        /// dbInputSettings. Item i of the settings is written into row i.
        /// </summary>
        private void MapPhoneChoices(List<InputSettings> inputsSettings, List<Inputs> dbInputSettings)
        {
            for (int i = 0; i < dbInputSettings.Count; i++)
            {
                var dbInput = dbInputSettings[i];
                dbInput.PhonesSendSmsDuringAlarm = ConvertPhonesChoiceToString(inputsSettings[i].SendSmsDuringAlarmPhones);
                dbInput.PhonesSendMmsDuringAlarm = ConvertPhonesChoiceToString(inputsSettings[i].SendMmsDuringAlarmPhones);
                dbInput.PhonesVoiceCall = ConvertPhonesChoiceToString(inputsSettings[i].VoiceCallPhones);
                dbInput.PhonesSendSmsIfServerUnavailable = ConvertPhonesChoiceToString(inputsSettings[i].SendSmsIfServerUnavailablePhones);
            }
        }

        /// <summary>
        /// Turns each bool into one character. For example, [true, false, true] becomes "101", and
        /// an empty list becomes "". The list must not be null.
        /// </summary>
        private string ConvertPhonesChoiceToString(List<bool> phones)
        {
            var res = "";
            phones.ForEach(p => res += (p ? "1" : "0"));
            return res;
        }

        /// <summary>
        /// An empty or null string gives eight false choices. Otherwise each character becomes one
        /// entry that is true only for '1', so "1x1" becomes [true, false, true].
        /// </summary>
        private List<bool> ConvertStringToPhonesChoice(string phones)
        {
            if (string.IsNullOrEmpty(phones))
            {
                return new List<bool> { false, false, false, false, false, false, false, false };
            }

            var res = new List<bool>();

            foreach (var c in phones)
            {
                res.Add(c == '1');
            }

            return res;
        }

        /// <summary>
        /// Insert-or-update for one output, keyed on DeviceId and Number, following the same flow
        /// as SaveTempSensorSettings.
        /// </summary>
        public void SaveOutputSettings(long deviceId, OutputSettings sensorSettings)
        {
            var dbOutput = DataManager<Outputs>.Instance.GetEntries(ts => ts.DeviceId == deviceId && ts.Number == sensorSettings.Number).FirstOrDefault();
            if (dbOutput == null)
            {
                dbOutput = Mapper.Map<Outputs>(sensorSettings);
                dbOutput.DeviceId = deviceId;
                DataManager<Outputs>.Instance.InsertEntry(dbOutput);
                return;
            }
            else
                Mapper.Map(sensorSettings, dbOutput);

            DataManager<Outputs>.Instance.UpdateEntry(dbOutput);
        }
        /// <summary>
        /// The long overload of GetInputState. Calls that pass an int bind to the int overload
        /// further down, which runs the same query.
        /// </summary>
        public List<InputState> GetInputState(long deviceId)
        {
            return Mapper.Map<List<Inputs>, List<InputState>>(DataManager<Inputs>.Instance.GetEntries(x => x.DeviceId == deviceId));
        }

        public List<OutputState> GetOutputsState(long deviceId)
        {
            return Mapper.Map<List<Outputs>, List<OutputState>>(DataManager<Outputs>.Instance.GetEntries(x => x.DeviceId == deviceId));
        }

        public List<SensorState> GetTempSensorsState(long deviceId)
        {
            return Mapper.Map<List<TemperatureSensors>, List<SensorState>>(DataManager<TemperatureSensors>.Instance.GetEntries(x => x.DeviceId == deviceId));
        }

        public List<Phone> GetPhones(long settingId)
        {
            return Mapper.Map<List<Phones>, List<Phone>>(DataManager<Phones>.Instance.GetEntries(x => x.SettingId == settingId));
        }

        #region Write
        /// <summary>
        /// A deviceId of 0 means the current device. A device that is missing or marked IsDeleted
        /// gives null. Otherwise the device row is mapped and its input, output and sensor lists
        /// are attached.
        /// </summary>
        public DeviceState GetDeviceState(long deviceId = 0)
        {
            if(deviceId == 0)
                deviceId = App._deviceId;

            var device = DataManager<Devices>.Instance.FindEntry(x => !x.IsDeleted && x.Id == deviceId);

            if (device == null)
                return null;

            var res = Mapper.Map<DeviceState>(device);

            var outputs = GetOutputsState(device.Id);
            var tempSensors = GetTempSensorsState(device.Id);
            var inputs = GetInputState(device.Id);

            res.InputsStates = inputs;
            res.OutputsStates = outputs;
            res.SensorStates = tempSensors;

            return res;
        }

        /// <summary>
        /// Saves the child lists first and then the device row. In this overload, mapping the
        /// response onto an existing row can change any mapped field, including Id and IsMain.
        /// </summary>
        public void SaveDeviceState(DeviceStateRes deviceState, long deviceId = 0)
        {
            if (deviceId == 0)
                deviceId = App._deviceId;

            SaveOutputStates(deviceId, deviceState.OutputsStates);
            SaveInputStates(deviceId, deviceState.InputsStates);
            SaveSensorStates(deviceId, deviceState.SensorStates);

            var dbDevice = DataManager<Devices>.Instance.FindEntry(o => o.Id == deviceId);
            
            if (dbDevice == null)
            {
                dbDevice = Mapper.Map<DeviceStateRes, Devices>(deviceState);
                dbDevice.UpdatedOn = DateTime.Now;
                DataManager<Devices>.Instance.InsertEntry(dbDevice);
            }
            else
            {
                Mapper.Map(deviceState, dbDevice);
                dbDevice.UpdatedOn = DateTime.Now;
                DataManager<Devices>.Instance.UpdateEntry(dbDevice);
            }
        }
        /// <summary>
        /// Differs from the DeviceStateRes overload on update: IsMain is read before mapping and
        /// put back afterwards, and Id is forced to deviceId. For example, a stored main device
        /// with Id 5 stays Id 5 and stays main even if the incoming state carries other values. The
        /// cast to int assumes the id fits in an int.
        /// </summary>
        public void SaveDeviceState(DeviceState deviceState, long deviceId = 0)
        {
            if (deviceId == 0)
                deviceId = App._deviceId;

            SaveOutputStates(deviceId, deviceState.OutputsStates);
            SaveInputStates(deviceId, deviceState.InputsStates);
            SaveSensorStates(deviceId, deviceState.SensorStates);

            var dbDevice = DataManager<Devices>.Instance.FindEntry(o => o.Id == deviceId);
            if (dbDevice == null)
            {
                dbDevice = Mapper.Map<DeviceState, Devices>(deviceState);
                dbDevice.UpdatedOn = DateTime.Now;
                DataManager<Devices>.Instance.InsertEntry(dbDevice);
            }
            else
            {
                dbDevice.UpdatedOn = DateTime.Now;
                var isMain = dbDevice.IsMain;
                dbDevice = Mapper.Map<DeviceState, Devices>(deviceState, dbDevice);
                dbDevice.Id = (int)deviceId;
                dbDevice.IsMain = isMain;
                DataManager<Devices>.Instance.UpdateEntry(dbDevice);
            }
        }

        /// <summary>
        /// Updates stored inputs by matching each incoming state to a stored row with the same Id.
        /// Only rows already in the list are written back, so a state whose Id matches no stored
        /// row is not saved.
        /// </summary>
        public void SaveInputStates(long deviceId, List<InputState> sensorStates)
        {
            var dbInputStates = DataManager<Inputs>.Instance.GetEntries(o => o.DeviceId == deviceId);

            dbInputStates.ForEach(s =>
                s.UpdatedOn = DateTime.UtcNow
            );

            // Inputs are only inserted when the device has none stored yet. After that, writes are
            // limited to updating the existing rows.
            if (dbInputStates == null || dbInputStates.Count == 0)
            {
                dbInputStates = Mapper.Map<List<InputState>, List<Inputs>>(sensorStates);
                dbInputStates.ForEach(s =>
                    s.UpdatedOn = DateTime.Now
                );
                DataManager<Inputs>.Instance.InsertEntriesList(dbInputStates);
            }
            else
            {
                sensorStates.ForEach(s => Mapper.Map(s, dbInputStates.Find(d => d.Id == s.Id)));
            }

            DataManager<Inputs>.Instance.UpdateEntriesList(dbInputStates);
        }

        /// <summary>
        /// Same flow as SaveInputStates for outputs. The matched rows are updated only in the
        /// branch that maps onto stored rows.
        /// </summary>
        public void SaveOutputStates(long deviceId, List<OutputState> sensorStates)
        {
            var dbOutputStates = DataManager<Outputs>.Instance.GetEntries(o => o.DeviceId == deviceId);

            dbOutputStates.ForEach(s =>
                s.UpdatedOn = DateTime.UtcNow
            );

            if (dbOutputStates == null || dbOutputStates.Count == 0)
            {
                dbOutputStates = Mapper.Map<List<OutputState>, List<Outputs>>(sensorStates);
                dbOutputStates.ForEach(s =>
                    s.UpdatedOn = DateTime.Now
                );
                DataManager<Outputs>.Instance.InsertEntriesList(dbOutputStates);
            }
            else
            {
                sensorStates.ForEach(s => Mapper.Map(s, dbOutputStates.Find(d => d.Id == s.Id)));
                DataManager<Outputs>.Instance.UpdateEntriesList(dbOutputStates);
            }
        }
        /// <summary>
        /// Sensors found for the device are updated by Id match. When the device has none, every
        /// incoming state is inserted as a new row.
        /// </summary>
        public void SaveSensorStates(long deviceId, List<SensorState> sensorStates)
        {
            var dbSensors = DataManager<TemperatureSensors>.Instance.GetEntries(o => o.DeviceId == deviceId);
            if (dbSensors == null || dbSensors.Count == 0)
            {
                dbSensors = Mapper.Map<List<SensorState>, List<TemperatureSensors>>(sensorStates);
                DataManager<TemperatureSensors>.Instance.InsertEntriesList(dbSensors);
            }
            else
            {
                sensorStates.ForEach(s => Mapper.Map(s, dbSensors.Find(d => d.Id == s.Id)));
                DataManager<TemperatureSensors>.Instance.UpdateEntriesList(dbSensors);
            }
        }

        /// <summary>
        /// Replaces the phone list for a setting as a whole: insert all when none are stored,
        /// otherwise map the incoming list onto the stored rows and update them.
        /// </summary>
        public void SavePhones(long settingId, List<Phone> phones)
        {
            var dbPhones = DataManager<Phones>.Instance.GetEntries(o => o.SettingId == settingId);
            if (dbPhones == null || dbPhones.Count == 0)
            {
                dbPhones = Mapper.Map<List<Phone>, List<Phones>>(phones);
                DataManager<Phones>.Instance.InsertEntriesList(dbPhones);
            }
            else
            {
                Mapper.Map(phones, dbPhones);
                DataManager<Phones>.Instance.UpdateEntriesList(dbPhones);
            }
        }

        /// <summary>
        /// Updates or inserts a single phone keyed on SettingId and Position. The inserted row gets
        /// its SettingId only from what the mapped Phone carries.
        /// </summary>
        public void SavePhone(long settingId, Phone phone)
        {
            var dbPhones = DataManager<Phones>.Instance.FindEntry(o => (o.SettingId == settingId && o.Position == phone.Position));
            if (dbPhones == null)
            {
                dbPhones = Mapper.Map<Phone, Phones>(phone);
                DataManager<Phones>.Instance.InsertEntry(dbPhones);
            }
            else
            {
                Mapper.Map(phone, dbPhones);
                DataManager<Phones>.Instance.UpdateEntry(dbPhones);
            }
        }

        public List<InputState> GetInputState(int deviceId)
        {
            return Mapper.Map<List<Inputs>, List<InputState>>(DataManager<Inputs>.Instance.GetEntries(s => s.DeviceId == deviceId));
        }

        public List<OutputState> GetOutputStates(int deviceId)
        {
            return Mapper.Map<List<Outputs>, List<OutputState>>(DataManager<Outputs>.Instance.GetEntries(s => s.DeviceId == deviceId));
        }

        public List<SensorState> GetSensorStates(int deviceId)
        {
            return Mapper.Map<List<TemperatureSensors>, List<SensorState>>(DataManager<TemperatureSensors>.Instance.GetEntries(s => s.DeviceId == deviceId));
        }

        /// <summary>
        /// Inserts all three child lists as new rows without checking what is already stored, so
        /// calling it twice for the same device duplicates them. Device ids come only from the
        /// mapped states.
        /// </summary>
        public void SaveNewDeviceState(DeviceState deviceState)
        {
            var outputs = Mapper.Map<List<OutputState>, List<Models.Outputs>>(deviceState.OutputsStates);
            outputs.ForEach(s =>
                s.UpdatedOn = DateTime.UtcNow
            );
            var sensors = Mapper.Map<List<SensorState>, List<Models.TemperatureSensors>>(deviceState.SensorStates);
            sensors.ForEach(s =>
                s.UpdatedOn = DateTime.UtcNow
            );
            var inputs = Mapper.Map<List<InputState>, List<Models.Inputs>>(deviceState.InputsStates);
            inputs.ForEach(s =>
                s.UpdatedOn = DateTime.UtcNow
            );

            DataManager<Outputs>.Instance.InsertEntriesList(outputs);
            DataManager<TemperatureSensors>.Instance.InsertEntriesList(sensors);
            DataManager<Inputs>.Instance.InsertEntriesList(inputs);
        }

        public void SaveDevice(Devices device)
        {
            DataManager<Devices>.Instance.InsertEntry(device);
        }

        public void SaveDeviceList(List<Devices> devices)
        {
            DataManager<Devices>.Instance.InsertEntriesList(devices);
        }

        /// <summary>
        /// Matches incoming devices to stored ones by Name. A matched device is mapped onto the
        /// stored row and updated, and an unmatched one is inserted. If several stored devices
        /// share a name, the first one found is used.
        /// </summary>
        public void SaveOrUpdateDeviceList(List<Devices> devices)
        {
            var dbDevices = GetDevices();
            devices.ForEach(obj =>
            {
                if (dbDevices.Any(dev => dev.Name == obj.Name))
                {
                    // The stored row keeps its own Id (its inputs, outputs and sensors refer to
                    // it) and takes the server's DeviceId with the rest.
                    obj.Id = dbDevices.Find(d => d.Name == obj.Name).Id;
                    var obje = Mapper.Map<Devices, Devices>(obj, dbDevices.Find(d => d.Name == obj.Name));
                    DataManager<Devices>.Instance.UpdateEntry(obje);
                }
                else
                {
                    SaveDevice(obj);
                }
            });
        }

        public Devices GetDevice(string deviceName)
        {
            // Returns the first device with that exact name, or null when none exists.
            return DataManager<Devices>.Instance.GetEntries(d => d.Name == deviceName).FirstOrDefault();
        }

        public List<Devices> GetDevices()
        {
            // Because Ids are auto-incremented from 1, the Id > 0 filter returns every row,
            // including ones marked IsDeleted.
            return DataManager<Devices>.Instance.GetEntries(e => e.Id > 0);
        }

        public List<Devices> GetDevicesThatNotDeleted()
        {
            return DataManager<Devices>.Instance.GetEntries(e => e.Id > 0 && !e.IsDeleted);
        }

        /// <summary>
        /// When no row matches, returns an unsaved placeholder with DeviceType 1 and the requested
        /// Id, never null.
        /// </summary>
        public Devices GetDeviceById(int id)
        {
            var res = DataManager<Devices>.Instance.GetEntries(d => d.Id == id);
            if (res.Count == 0)
                return new Devices
                {
                    DeviceType = 1,
                    Id = id
                };
            return res.First();
        }

        /// <summary>
        /// Returns the first device flagged IsMain, or null when none is flagged.
        /// </summary>
        public Devices GetMainDevice()
        {
            return DataManager<Devices>.Instance
                .GetEntries(d => d.IsMain == true).FirstOrDefault();
        }

        public Devices GetRandomDevice()
        {
            // Returns whichever device the table yields first, or null when the table is empty.
            return DataManager<Devices>.Instance.GetAllEntries().FirstOrDefault();
        }

        public void EditDevice(Devices device)
        {
            DataManager<Devices>.Instance.UpdateEntry(device);
        }

        /// <summary>
        /// Maps the incoming list onto all stored devices and writes the result back in a single
        /// list update.
        /// </summary>
        public void EditAllDevices(List<Devices> devices)
        {
            var dbDevices = DataManager<Devices>.Instance.GetEntries(e => e.Id > 0);
            dbDevices = Mapper.Map<List<Devices>, List<Devices>>(devices, dbDevices);
            DataManager<Devices>.Instance.UpdateEntriesList(dbDevices);
        }

        /// <summary>
        /// Resolves the row again by Id first. For an unknown Id, the DeleteEntry call receives the
        /// placeholder that GetDeviceById builds.
        /// </summary>
        public void DeleteDevice(Devices device)
        {
            var entry = GetDeviceById(device.Id);
            DataManager<Devices>.Instance.DeleteEntry(entry);
        }

        /// <summary>
        /// Fills only the three child lists and leaves the device's own fields unset. The int
        /// argument selects the int overloads of GetInputState and GetSensorStates, and is widened
        /// to long for GetOutputsState.
        /// </summary>
        public DeviceState GetMainDeviceState(int deviceId)
        {
            var res = new DeviceState();
            res.InputsStates = GetInputState(deviceId);
            res.OutputsStates = GetOutputsState(deviceId);
            res.SensorStates = GetSensorStates(deviceId);
            return res;
        }

        public List<LogEvents> GetAllEvents()
        {
            return DataManager<LogEvents>.Instance.GetEntries(e => e.Id > 0);
        }

        /// <summary>
        /// Stamps every event with the device id before the batch insert, changing the caller's
        /// objects.
        /// </summary>
        public void SaveNewEvents(int deviceId, List<LogEvents> logEvents)
        {
            logEvents.ForEach(le => le.DeviceId = deviceId);
            DataManager<LogEvents>.Instance.InsertEntriesList(logEvents);
        }

        public void SaveNewEvent(int deviceId, LogEvents logEvent)
        {
            logEvent.DeviceId = deviceId;
            DataManager<LogEvents>.Instance.InsertEntry(logEvent);
        }

        public void DeleteAllEvents()
        {
            DataManager<LogEvents>.Instance.DeleteAllEntries();
        }

        /// <summary>
        /// Treats the first user row as the only account. When there is none, whatever AutoMapper
        /// returns for a null source is passed back.
        /// </summary>
        public AccountInformation GetAccountInformation()
        {
            return Mapper.Map<AccountInformation>(DataManager<AspNetUsers>.Instance.GetAllEntries().FirstOrDefault());
        }

        /// <summary>
        /// Keeps a single account row: the first stored row is overwritten, or a new row is
        /// inserted when the table is empty.
        /// </summary>
        public void SaveAccountInformation(AccountInformation accountInformation)
        {
            var dbAccountInformation = DataManager<AspNetUsers>.Instance.GetAllEntries().FirstOrDefault();
            if (dbAccountInformation == null)
            {
                dbAccountInformation = Mapper.Map<AccountInformation, AspNetUsers>(accountInformation);
                DataManager<AspNetUsers>.Instance.InsertEntry(dbAccountInformation);
            }
            else
            {
                Mapper.Map(accountInformation, dbAccountInformation);
                DataManager<AspNetUsers>.Instance.UpdateEntry(dbAccountInformation);
            }
        }

        /// <summary>
        /// Empties seven tables. OutputAlarms, Phones and TemperatureSensorSchedules rows are not
        /// touched here.
        /// </summary>
        public void DeleteAllEntriesFromDB()
        {
            DataManager<Outputs>.Instance.DeleteAllEntries();
            DataManager<TemperatureSensors>.Instance.DeleteAllEntries();
            DataManager<Inputs>.Instance.DeleteAllEntries();
            DataManager<Devices>.Instance.DeleteAllEntries();
            DataManager<Settings6>.Instance.DeleteAllEntries();
            DataManager<LogEvents>.Instance.DeleteAllEntries();
            DataManager<AspNetUsers>.Instance.DeleteAllEntries();
        }


        /// <summary>
        /// Selects alarms by InputId alone. When none are stored, it builds one alarm per output of
        /// the current device through GetOutputAlarm, which does not save anything.
        /// </summary>
        public List<OutputAlarm> GetOutputAlarms(int settingsId)
        {
            var res = Mapper.Map<List<OutputAlarms>, List<OutputAlarm>>(DataManager<OutputAlarms>.Instance.GetEntries(s => s.InputId == settingsId));

            if (res == null || res.Count == 0)
            {
                GetOutputsState(App._deviceId).ForEach(obj =>
                {
                    res.Add(GetOutputAlarm(settingsId, obj.Id));
                });
            }

            return res;
        }

        /// <summary>
        /// Returns the stored alarm for this input, output and current device. When there is none,
        /// it returns an unsaved default carrying those three ids.
        /// </summary>
        public OutputAlarm GetOutputAlarm(int inputSensorId, int outputSensorId)
        {
            var dbOutputAlarm = DataManager<OutputAlarms>.Instance.FindEntry(s => s.InputId == inputSensorId && s.OutputId == outputSensorId && s.DeviceId == App._deviceId);
            if (dbOutputAlarm == null)
                dbOutputAlarm = new OutputAlarms()
                {
                    InputId = inputSensorId,
                    OutputId = outputSensorId,
                    DeviceId = App._deviceId
                };
            return Mapper.Map<OutputAlarms, OutputAlarm>(dbOutputAlarm);
        }

        /// <summary>
        /// Insert-or-update keyed on InputId and OutputId only, so the DeviceId is not part of the
        /// match.
        /// </summary>
        public void SaveOutputAlarm(OutputAlarm outputAlarm)
        {
            var dbOutputAlarm = DataManager<OutputAlarms>.Instance.FindEntry(o => o.InputId == outputAlarm.InputId && o.OutputId == outputAlarm.OutputId);
            if (dbOutputAlarm == null)
            {
                dbOutputAlarm = Mapper.Map<OutputAlarm, OutputAlarms>(outputAlarm);
                DataManager<OutputAlarms>.Instance.InsertEntry(dbOutputAlarm);
            }
            else
            {
                Mapper.Map(outputAlarm, dbOutputAlarm);
                DataManager<OutputAlarms>.Instance.UpdateEntry(dbOutputAlarm);
            }
        }

        /// <summary>
        /// The lookup key comes from the first alarm's InputId and DeviceId, so the list must not
        /// be empty. All items are expected to share that input and device.
        /// </summary>
        public void SaveOutputAlarms(List<OutputAlarm> outputAlarms)
        {
            var dbOutputAlarm = DataManager<OutputAlarms>.Instance.GetEntries(o => o.InputId == outputAlarms[0].InputId && o.DeviceId == outputAlarms[0].DeviceId);
            if (dbOutputAlarm == null || dbOutputAlarm.Count == 0)
            {
                dbOutputAlarm = Mapper.Map<List<OutputAlarm>, List<OutputAlarms>>(outputAlarms);
                DataManager<OutputAlarms>.Instance.InsertEntriesList(dbOutputAlarm);
            }
            else
            {
                Mapper.Map(outputAlarms, dbOutputAlarm);
                DataManager<OutputAlarms>.Instance.UpdateEntriesList(dbOutputAlarm);
            }
        }

        internal void DeviceArm(bool isArmed)
        {
            // Writes the IsArmed column directly on the Devices row whose Id equals App._deviceId,
            // without loading or mapping the row.
            DataManager<Devices>.Instance.UpdateEntry("Devices", App._deviceId, "IsArmed", isArmed, "Id");
        }

        internal void Control24On(SensorOnRes sensorOnRes)
        {
            SensorIsOn<Inputs>("Inputs", sensorOnRes, "IsControl24On");
        }

        /// <summary>
        /// Writes IsOn as its integer value in text form into the column named by rowName. The
        /// target row is the one with DeviceId equal to App._deviceId and Number equal to the
        /// sensor's Number, in the table given by name.
        /// </summary>
        internal void SensorIsOn<T>(string name, SensorOnRes sensorOnRes, string rowName = "IsOn") where T : new()
        {
            DataManager<T>.Instance.UpdateEntryWithParams(name, App._deviceId, rowName, ((int)sensorOnRes.IsOn).ToString(), "DeviceId", "Number", sensorOnRes.Number.ToString());
        }

        internal void ActualTemp(TemperatureSensorInfo temperatureSensorInfo)
        {
            // Stores the reading's Degree, converted with ToString, in the ActualDegree column of
            // the current device's sensor with the matching Number.
            DataManager<TemperatureSensors>.Instance.UpdateEntryWithParams("TemperatureSensors",
                App._deviceId, "ActualDegree",
                temperatureSensorInfo.Degree.ToString(), "DeviceId", "Number", temperatureSensorInfo.Number.ToString());
        }

        /// <summary>
        /// Writes the IsAproved column only when success is true. A false result leaves the stored
        /// value as it is.
        /// </summary>
        internal void SetSuccess<T>(string name, bool success) where T : new()
        {
            if (success)
                DataManager<T>.Instance.UpdateEntry(name, App._deviceId, "IsAproved", success, "Id");
        }

        internal void SetAlarm(SensorAlarm sensorAlarm)
        {
            // Picks the table and column for each sensor type, writing to the State column for
            // outputs and to IsOn otherwise. Any other SensorType value writes nothing.
            switch (sensorAlarm.SensorType)
            {
                case SensorType.Input:
                    SensorIsOn<Inputs>("Inputs", sensorAlarm, "IsOn");
                    break;
                case SensorType.Output:
                    SensorIsOn<Outputs>("Outputs", sensorAlarm, "State");
                    break;
                case SensorType.TempSensor:
                    SensorIsOn<TemperatureSensors>("TemperatureSensors", sensorAlarm, "IsOn");
                    break;
            }
        }
        #endregion
    }
}
