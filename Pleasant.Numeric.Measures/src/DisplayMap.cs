using System;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Numeric.Measures {
	/// <summary>
	/// The units each display unit offers in each display mode, the default first. Lookups use the
	/// current Mode and fall back to its parent modes, so ImperialUKMode finds the US units.
	/// </summary>
	public class DisplayMap {
		private readonly Dictionary<DisplayMode, Dictionary<DisplayUnit, List<UnitDynamic>>> _units =
			new Dictionary<DisplayMode, Dictionary<DisplayUnit, List<UnitDynamic>>>();

		public DisplayMap() {
			Mode = MetricMode.Instance;
		}

		public static DisplayMap Instance {
			get { return SingletonFactory.Get<DisplayMap>(); }
		}

		public DisplayMode Mode { get; set; }

		public void SetDefault(DisplayMode mode, DisplayUnit displayUnit, UnitDynamic unit) {
			lock(_units) {
				var units = Units(mode, displayUnit);
				// Removing first keeps each unit in the list once, so making a listed unit the
				// default moves it to the front.
				units.Remove(unit);
				units.Insert(0, unit);
			}
		}

		public void Add(DisplayMode mode, DisplayUnit displayUnit, UnitDynamic unit) {
			lock(_units) {
				var units = Units(mode, displayUnit);
				if(!units.Contains(unit)) { units.Add(unit); }
			}
		}

		public UnitDynamic GetUnit(DisplayUnit displayUnit) {
			var unit = AvailableUnits(displayUnit).FirstOrDefault();
			if(unit == null) {
				throw new ArgumentException("No unit is registered for " + displayUnit.GetType().Name + " in " + Mode.Name);
			}
			return unit;
		}

		public IEnumerable<UnitDynamic> AvailableUnits(DisplayUnit displayUnit) {
			lock(_units) {
				// Only the nearest mode holding a list for this display unit is used, and its list
				// is not merged with the lists of parent modes.
				for(var mode = Mode; mode != null; mode = mode.Parent) {
					Dictionary<DisplayUnit, List<UnitDynamic>> map;
					List<UnitDynamic> units;
					if(_units.TryGetValue(mode, out map) && map.TryGetValue(displayUnit, out units)) {
						// A copy is returned so callers can enumerate it after the lock is
						// released.
						return units.ToList();
					}
				}
				return Enumerable.Empty<UnitDynamic>();
			}
		}

		/// <summary>
		/// This creates missing entries, so callers must hold the lock on _units.
		/// </summary>
		private List<UnitDynamic> Units(DisplayMode mode, DisplayUnit displayUnit) {
			Dictionary<DisplayUnit, List<UnitDynamic>> map;
			if(!_units.TryGetValue(mode, out map)) {
				_units[mode] = map = new Dictionary<DisplayUnit, List<UnitDynamic>>();
			}
			List<UnitDynamic> units;
			if(!map.TryGetValue(displayUnit, out units)) {
				map[displayUnit] = units = new List<UnitDynamic>();
			}
			return units;
		}
	}
}
