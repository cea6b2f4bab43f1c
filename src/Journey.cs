/*
 * Estimates the fuel cost of a trip from distance, mpg and fuel price, as a bindable object. Each
 * input setter re-announces TotalCost and its formatted string so bound views refresh. The cost
 * itself is recomputed on every read and never stored.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FuelCalculator
{
    class Journey : INotifyPropertyChanged
    {
        #region properties

        double _fuelPrice;
        public double FuelPrice
        {
            get { return _fuelPrice; }
            set
            {
                // Inputs above ten million keep their previous value, but the cost notifications
                // still fire.
                if (value <= 10_000_000)
                {
                    SetProperty(ref _fuelPrice, value);
                }
                OnPropertyChanged(nameof(TotalCost));
                OnPropertyChanged(nameof(TotalCostString));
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
                OnPropertyChanged(nameof(TotalCost));
                OnPropertyChanged(nameof(TotalCostString));
            }
        }

        double _mpg;
        public double MPG
        {
            get { return _mpg; }
            set
            {
                if (value <= 10_000_000)
                {
                    SetProperty(ref _mpg, value);
                }
                OnPropertyChanged(nameof(TotalCost));
                OnPropertyChanged(nameof(TotalCostString));
            }
        }

        public double TotalCost
        {
            get
            {
                // Any zero input gives a cost of 0, which also covers a fresh Journey whose fields
                // all start at zero.
                if (MPG == 0 || MilesTravelled == 0 || FuelPrice == 0) return 0;
                // Distance over mpg gives gallons, the constant scales them, and the price is
                // divided by 100 as a pence figure: 100 miles at 50 mpg and 130 gives 2 ×
                // 4.54609188 × 130 / 100 ≈ 11.82.
                return Math.Round(MilesTravelled / MPG * 4.54609188 * FuelPrice / 100, 2);
            }
        }

        bool SetProperty<T>(ref T storage, T value, [CallerMemberName] String propertyName = null)
        {
            if (object.Equals(storage, value)) return false;

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public string TotalCostString
        {
            // The pound sign is fixed, while the '0.00' pattern uses the current culture's decimal
            // separator.
            get { return "£" + TotalCost.ToString("0.00"); }
        }

        #endregion

        #region property changed

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler changed = PropertyChanged;
            if (changed != null)
            {
                changed(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

    }
}
