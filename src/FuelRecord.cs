/*
 * Holds one fuel fill-up as a bindable object and stores the whole history as a single JSON array
 * in a local file. Setting price, spend or distance raises change events for the figures derived
 * from them. Bound views then refresh litres, gallons and mpg, which are computed on each read and
 * never stored. Save appends this record to the array text. Delete reads the array back, removes
 * the first entry equal to this one and rewrites the file. The Load overloads copy values from
 * JSON text into this instance. Equality and ordering rest on date, price and mpg, which is how
 * Delete finds its match and why sorted lists come out newest first.
 */
using Newtonsoft.Json;
using PlatformHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace FuelCalculator
{
    public class FuelRecord : INotifyPropertyChanged, IComparable
    {
        /// <summary>
        /// Save, Delete and the parameterless Load all read or write this one history file.
        /// </summary>
        const string FileName = "history.fcr";

        #region public properties

        double _fuelPrice;
        public double FuelPrice
        {
            get { return _fuelPrice; }
            set
            {
                // Values above ten million are dropped and the old value is kept, yet the
                // dependent notifications below still fire; negative values pass this check.
                if (value <= 10_000_000)
                {
                    SetProperty(ref _fuelPrice, value);
                }
                // Litres, gallons and mpg are computed from price on every read, so bindings must
                // be told that they changed too.
                OnPropertyChanged(nameof(LitresUsed));
                OnPropertyChanged(nameof(GallonsUsed));
                OnPropertyChanged(nameof(MilesPerGallon));
            }
        }

        double _milesTravelled;
        public double MilesTravelled
        {
            get { return _milesTravelled; }
            set
            {
                if (value <= 10_000_000)
                {
                    SetProperty(ref _milesTravelled, value);
                }
                // Distance only feeds mpg, so only that derived figure is re-announced.
                OnPropertyChanged(nameof(MilesPerGallon));
            }
        }

        double _totalSpend;
        public double TotalSpend
        {
            get { return _totalSpend; }
            set
            {
                if (value <= 10_000_000)
                {
                    SetProperty(ref _totalSpend, value);
                }
                OnPropertyChanged(nameof(LitresUsed));
                OnPropertyChanged(nameof(GallonsUsed));
                OnPropertyChanged(nameof(MilesPerGallon));
            }
        }

        double _odometerReading;
        public double OdometerReading
        {
            get { return _odometerReading; }
            // The odometer reading is not capped and raises no derived notifications, since no
            // computed property reads it.
            set { SetProperty(ref _odometerReading, value); }
        }

        public double LitresUsed
        {
            get
            {
                // Zero spend or price yields zero instead of dividing by zero.
                if (TotalSpend == 0 || FuelPrice == 0) return 0;
                // Price is in pence per litre and spend in whole currency units, hence the factor
                // of 100: spending 50 at 125p gives 5000 / 125 = 40 litres.
                return TotalSpend * 100 / FuelPrice;
            }
        }

        public double GallonsUsed
        {
            // Scales litres by the conversion constant, so this is zero whenever LitresUsed is.
            get { return LitresUsed * Constants.LitresToImperialGallons; }
        }

        public double MilesPerGallon
        {
            get
            {
                // Guards against dividing by zero gallons, so a record with no spend or distance
                // reports 0 mpg.
                if (MilesTravelled == 0 || GallonsUsed == 0) return 0;
                // Rounded to two places, which also makes Equals compare the rounded figure.
                return Math.Round(MilesTravelled / GallonsUsed, 2);
            }
        }

        DateTime _date;
        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        #endregion

        #region property changed

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate first, so a handler removed between the null check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        public string RecordString
        {
            // Fixed-width columns let records line up in a list; the date and currency formats
            // follow the current culture.
            get { return String.Format("{0,12} {1,7 :C2} @ {2,4:N1}p/l {3, 9:N2}mpg", Date.ToShortDateString(), TotalSpend, FuelPrice, MilesPerGallon); }
        }

        public string Tooltip
        {
            get { return Date.ToShortDateString() + ": " + MilesPerGallon + "mpg"; }
        }

        public override string ToString()
        {
            return RecordString;
        }

        bool SetProperty<T>(ref T storage, T value, [CallerMemberName] String propertyName = null)
        {
            // When the value is unchanged, nothing is raised and false is returned, though the
            // calling setter may still re-announce its dependents.
            if (object.Equals(storage, value)) return false;

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public FuelRecord()
        {
            // New records start from the saved default price and odometer. The zero assignments
            // match the field defaults, so only their dependent notifications fire.
            FuelPrice = App.settings.DefaultFuelPrice;
            OdometerReading = App.settings.OdometerReading;
            MilesTravelled = 0;
            TotalSpend = 0;
            // The local time of creation is also part of the record's identity in Equals.
            Date = DateTime.Now;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or observe its exceptions.
        /// </summary>
        public async void Save()
        {
            string jsonString = JsonConvert.SerializeObject(this);

            if (await FileHelper.ExistsAsync(FileName))
            {
                string history = await FileHelper.ReadTextAsync(FileName);
                // A missing, blank or empty-array file starts a fresh one-element array.
                if (history == null || history.Trim() == "[]" || history.Trim().Length == 0)
                {
                    jsonString = "[" + jsonString + "]";
                }
                else
                {
                    // Turns every ']' in the stored text into a comma and closes the array after
                    // the new object, so '[A]' becomes '[A,B]'.
                    jsonString = history.Replace(']', ',') + jsonString + "]";
                }
            }
            else
            {
                jsonString = "[" + jsonString + "]";
            }

            await FileHelper.WriteTextAsync(FileName, jsonString);
        }

        public async Task Delete()
        {
            if (await FileHelper.ExistsAsync(FileName))
            {
                string history = await FileHelper.ReadTextAsync(FileName);
                // Each deserialized record runs the constructor, which reads App.settings, before
                // its JSON values are applied.
                List<FuelRecord> recordList = JsonConvert.DeserializeObject<List<FuelRecord>>(history);
                // Remove matches through the overridden Equals, so it drops only the first entry
                // with the same date, price and mpg.
                recordList.Remove(this);
                await FileHelper.WriteTextAsync(FileName, JsonConvert.SerializeObject(recordList));
            }
        }

        public async Task Load()
        {
            try
            {
                // Any exception, not only a missing file, is swallowed and leaves this record's
                // current values.
                // The file holds the history as an array, so the last record saved is the one loaded.
                string text = await FileHelper.ReadTextAsync(FileName);
                Deserialize(Newtonsoft.Json.Linq.JArray.Parse(text).Last.ToString());
            }
            catch (Exception)
            {
                // File doesn't yet exist - do nothing
            }
        }

        public void Load(string text)
        {
            try
            {
                Deserialize(text);
            }
            catch (Exception)
            {
                // Bad or empty text leaves the record unchanged.
                return;
            }
        }

        void Deserialize(string text)
        {
            FuelRecord record = JsonConvert.DeserializeObject<FuelRecord>(text);
            // Values go through the setters, so change events fire and the ten-million cap applies
            // to loaded data too.
            FuelPrice = record.FuelPrice;
            MilesTravelled = record.MilesTravelled;
            TotalSpend = record.TotalSpend;
            OdometerReading = record.OdometerReading;
            Date = record.Date;
        }

        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }
            if (!(obj is FuelRecord))
            {
                throw new ArgumentException("Object is not a FuelRecord");
            }
            FuelRecord comparisonObject = obj as FuelRecord;
            // Negated so that ascending sorts put the newest fill-up first: a later date compared
            // with an earlier one gives 1, which becomes -1.
            return Date.CompareTo(comparisonObject.Date) * -1;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // A non-record argument throws instead of returning false, so callers must only
            // compare records.
            if (obj as FuelRecord == null)
            {
                throw new ArgumentException("Object is not a FuelRecord");
            }
            FuelRecord record = obj as FuelRecord;
            // Spend and distance count only through the rounded mpg, and the odometer reading is
            // ignored.
            return Date.Equals(record.Date) && FuelPrice.Equals(record.FuelPrice) && MilesPerGallon.Equals(record.MilesPerGallon);
        }

    }
}
