/*
 * A WPF user control that turns a named period into a start and end date. When the period combo
 * box's drop-down closes, the handler reads TimePeriod and computes both dates from today's local
 * date. The dates are written through the property setters, so the dependency properties change
 * and PropertyChanged is also raised. TimePeriod must already hold the selection by then, and an
 * unlisted value throws.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using Pleasant.Extensions;
using Prisavo.Wpf.Components;


namespace Pleasant.Wpf.Components
{
    public partial class TimeRangeSelector : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The default is evaluated once, when the property is registered, so a control created on
        /// a later day still defaults to that first midnight.
        /// </summary>
        public static readonly DependencyProperty StartDateProperty = DependencyProperty.Register("StartDate", typeof(DateTimeOffset), typeof(TimeRangeSelector), new FrameworkPropertyMetadata(new DateTimeOffset(DateTime.Today), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty EndDateProperty = DependencyProperty.Register("EndDate", typeof(DateTimeOffset), typeof(TimeRangeSelector), new FrameworkPropertyMetadata(new DateTimeOffset(DateTime.Today), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// No change callback is attached, so setting TimePeriod alone never recomputes the dates.
        /// Only closing the drop-down does.
        /// </summary>
        public static readonly DependencyProperty TimePeriodProperty = DependencyProperty.Register("TimePeriod", typeof(PeriodTypes), typeof(TimeRangeSelector), new FrameworkPropertyMetadata((PropertyChangedCallback)null));




        public TimeRangeSelector()
        {
            InitializeComponent();
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when at least one handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }


        /// <summary>
        /// Bindings and direct SetValue calls bypass this setter, so PropertyChanged fires only for
        /// assignments made through the property.
        /// </summary>
        public DateTimeOffset StartDate
        {
            get { return (DateTimeOffset) GetValue(StartDateProperty); }
            set
            {
                SetValue(StartDateProperty, value);
                NotifyPropertyChanged("StartDate");
            }
        }
        public DateTimeOffset EndDate
        {
            get { return (DateTimeOffset)GetValue(EndDateProperty); }
            set
            {
                SetValue(EndDateProperty, value);
                NotifyPropertyChanged("EndDate");
            }
        }
        public PeriodTypes TimePeriod
        {
            get { return (PeriodTypes) GetValue(TimePeriodProperty); }
            set { SetValue(TimePeriodProperty, value); }
        }

        private void TimePeriodComboBox_DropDownClosed(object sender, EventArgs e)
        {
            CalculateDatesFromTimePeriod();
        }

        
        private void CalculateDatesFromTimePeriod()
        {            
            // Midnight today, converted to a DateTimeOffset carrying the local offset.
            DateTimeOffset currentDateTime = DateTime.Today;
            switch (TimePeriod) 
            {
                    case PeriodTypes.Today:
                        StartDate = currentDateTime;
                        EndDate = currentDateTime;
                        break;
                    case PeriodTypes.Yesterday:
                        StartDate = currentDateTime.AddDays(-1);
                        EndDate = currentDateTime.AddDays(-1);
                        break;
                    case PeriodTypes.ThisWeek:
                        StartDate = currentDateTime.Week();
                        // EndDate is derived from the StartDate just assigned, so StartDate must
                        // be set first. If StartDate falls on the 2nd, EndDate is the 8th, an
                        // inclusive seven-day span.
                        EndDate = StartDate.AddDays(6);
                        break;
                    case PeriodTypes.LastWeek:
                        StartDate = currentDateTime.Week().AddDays(-7);
                        EndDate = StartDate.AddDays(6);
                        break;
                    case PeriodTypes.ThisMonth:
                        StartDate = new DateTime(currentDateTime.Year, currentDateTime.Month, 1);
                        // On the 15th of a 30-day month, StartDate is the 1st and EndDate is the
                        // next month's 1st minus one day, the 30th. This adapts to any month
                        // length, February included.
                        EndDate = StartDate.AddMonths(1).AddDays(-1);
                        break;
                    case PeriodTypes.LastMonth:
                        // Going back one month from the first of the current month also crosses
                        // the year boundary correctly, so January yields the previous December.
                        StartDate = new DateTimeOffset(new DateTime(currentDateTime.Year, currentDateTime.Month, 1)).AddMonths(-1);
                        EndDate = StartDate.AddMonths(1).AddDays(-1);
                        break;
                    case PeriodTypes.ThisYear:
                        StartDate = new DateTime(currentDateTime.Year, 1, 1);
                        EndDate = StartDate.AddYears(1).AddDays(-1);
                        break;
                    case PeriodTypes.LastYear:
                        StartDate = new DateTimeOffset(new DateTime(currentDateTime.Year, 1, 1)).AddYears(-1);
                        EndDate = StartDate.AddYears(1).AddDays(-1);
                        break;
                    case PeriodTypes.Forever:
                        // Fixed bounds that do not depend on today's date. EndDate is the last day
                        // before the 2050 start of year.
                        StartDate = new DateTime(2000, 1, 1);
                        EndDate = new DateTimeOffset(new DateTime(2050, 1, 1)).AddDays(-1);
                        break;
                default:
                    // Any PeriodTypes value not listed above ends up here.
                    throw new Exception("Unhandled PeriodTypes: " + TimePeriod);
            }

        }

    }
}
