using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;
using Pleasant.Watchers;
using Xunit;

namespace Pleasant.Tests
{
    public class Item : INotifyPropertyChanged
    {
        private string _name;
        public string Name { get => _name; set { _name = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name))); } }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>A record whose computed properties go through a WatcherManager, as the generated records do.</summary>
    public class Order : INotifyPropertyChanged
    {
        private readonly WatcherManager _watcherManager;
        private decimal _price;

        public Order()
        {
            _watcherManager = new WatcherManager(this);
            // A Name change on any element of Items, including elements added later, raises
            // ItemNames.
            _watcherManager.RegisterForNotify("ItemNames", "Items[].Name");
        }

        public ObservableCollection<Item> Items { get; } = new ObservableCollection<Item>();
        public decimal Price { get => _price; set { _price = value; _watcherManager.NotifyPropertyChanged(nameof(Price)); } }
        /// <summary>
        /// Getter records what the computation reads, so a change to Price or Items raises Total.
        /// </summary>
        public decimal Total => _watcherManager.Getter(() => Total, () => Price * Items.Count);
        public IEnumerable<string> Names => _watcherManager.Getter(() => Names, () => Items.Select(i => i.Name));
        public string ItemNames => string.Join(",", Items.Select(i => i.Name));

        /// <summary>
        /// Subscriptions go through the manager so it knows whether anyone is listening.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add => _watcherManager.AddPropertyChanged(value);
            remove => _watcherManager.RemovePropertyChanged(value);
        }
    }

    public class WatcherAndLogTests
    {
        [Fact]
        public void Computed_properties_recompute_and_notify_when_their_sources_change()
        {
            var order = new Order { Price = 2m };
            var item = new Item { Name = "a" };
            order.Items.Add(item);
            // This first read happens with no listener attached: 2 × 1 item.
            Assert.Equal(2m, order.Total);

            var changed = new List<string>();
            PropertyChangedEventHandler handler = (s, e) => changed.Add(e.PropertyName);
            order.PropertyChanged += handler;

            order.Items.Add(new Item { Name = "b" });
            // Adding an item changes Items.Count, which Total reads.
            Assert.Contains("Total", changed);
            Assert.Equal(4m, order.Total);

            changed.Clear();
            order.Price = 3m;
            Assert.Contains("Total", changed);
            Assert.Equal(6m, order.Total);

            // A path through the collection's elements: a renamed element notifies.
            changed.Clear();
            item.Name = "c";
            Assert.Equal(new[] { "ItemNames" }, changed.Where(n => n == "ItemNames"));
            // Names reflects the rename and keeps the collection order.
            Assert.Equal(new[] { "c", "b" }, order.Names);

            // Without listeners the providers go cold and notify nobody.
            order.PropertyChanged -= handler;
            changed.Clear();
            order.Price = 1m;
            Assert.Empty(changed);
            // With no listener nothing is raised, yet the read still gives the current value: 1 ×
            // 2 items.
            Assert.Equal(2m, order.Total);
        }

        [Fact]
        public void A_log_line_reaches_the_NLog_target_in_the_Pleasant_layout()
        {
            var log = Logging.LogManager.GetCurrentClassLogger();
            // Logs keeps each rendered line in the order it was written.
            var target = new MemoryTarget { Layout = "${PleasantLogDefault}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(target);
            NLog.LogManager.Configuration = config;

            log.DebugFormat("{0} of {1}", 1, 2);
            log.Error("failed", new InvalidOperationException("boom"));

            Assert.EndsWith("DEBUG Pleasant.Tests.WatcherAndLogTests 1 of 2", target.Logs[0]);
            // The exception follows on a new line after the message.
            Assert.Contains("ERROR Pleasant.Tests.WatcherAndLogTests failed" + Environment.NewLine, target.Logs[1]);
            Assert.Contains("InvalidOperationException", target.Logs[1]);
            Assert.Contains("boom", target.Logs[1]);
        }
    }
}
