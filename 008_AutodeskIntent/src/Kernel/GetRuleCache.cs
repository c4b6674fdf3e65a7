using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Intent.Kernel
{
	/// <summary>
	/// Provides the runtime value (or control over the runtime value) of the GetRuleCache.
	/// The GetRuleCache provides a caching mechanism for the Intent.GetRule function.
	/// </summary>
	public  class GetRuleCache
	{
		private const string REGISTRY_NAME = "GetRuleCacheSize";

		/// <summary>
		/// Share of entries an eviction pass aims to free. With 1000 entries the target is 400.
		/// </summary>
		private const double CUTOFF_RATIO = 0.4;
		/// <summary>
		/// Dead-link cleanup runs on the first part removal and then on every 10000th.
		/// </summary>
		private const int CleanUpPeriod = 10000;

		private readonly Dictionary<PartTokenIDPair, PartRulePair> _dict; 
		/// <summary>
		/// Hit count per pair. It must hold exactly the keys of _dict: the indexer and RemovePair
		/// read one map after finding the key in the other.
		/// </summary>
		private readonly Dictionary<PartTokenIDPair, int> _usage;

		//Maps between Part to token pair - For immediate cleanup of Deleted parts
		private readonly Dictionary<nint, HashSet<PartTokenIDPair>> _partToPair = new Dictionary<nint, HashSet<PartTokenIDPair>>(5120);
		/// <summary>
		/// Counts parts removed through RemovePartKeys. Clear resets it.
		/// </summary>
		int _removedParts;

		private GetRuleCache()
		{
			// The explicit comparer avoids boxing the key on every lookup.
			_dict = new Dictionary<PartTokenIDPair, PartRulePair>(4096, PartTokenIDPairEqualityComparer.Instance);
			_usage = new Dictionary<PartTokenIDPair, int>(4096, PartTokenIDPairEqualityComparer.Instance);
		}
		private static GetRuleCache _instance;

		/// <summary>
		/// Gets the instance of the GetRuleCache.
		/// </summary>
		public static GetRuleCache Instance
		{
			get { return _instance ?? (_instance = new GetRuleCache()); }
		}

		/// <summary>
		/// A value in <see cref="Autodesk.Intent.Kernel.GetRuleCache"/> has a value other than zero is enabled.
		/// </summary>
		private bool IsEnabled
		{
			get { return MaxSize != 0; }
		}

		/// <summary>
		/// If <see cref="Autodesk.Intent.Kernel.GetRuleCache"/> has a value of <c>-1</c> less than zero it is unlimited.
		/// </summary>
		private bool IsUnlimited
		{
			get { return MaxSize < 0; }
		}

		/// <summary>
		/// Temporary cache size (set via registry look up).
		/// </summary>
		private int? _maxSize;

		/// <summary>
		/// Gets the Intent GetRuleCache runtime size.
		/// <para>If <see cref="Autodesk.Intent.Kernel.GetRuleCache"/> has a value of <c>0</c> it is disabled.</para>
		/// <para>If <see cref="Autodesk.Intent.Kernel.GetRuleCache"/> has a value other than zero is enabled.</para>
		/// <para>If <see cref="Autodesk.Intent.Kernel.GetRuleCache"/> has a value of <c>-1</c> less than zero it is unlimited.</para>
		/// </summary>
		private int MaxSize
		{
			get
			{
				// Read once and kept for the life of the instance. Clear does not reread it.
				if (_maxSize != null) return (int)_maxSize;

				// When the setting is absent the default 0 disables the cache.
				int maxSize = Autodesk.Intent.Common.CommonSettings.GetSetting(REGISTRY_NAME, 0);

				_maxSize = maxSize;
				return maxSize;
			}
		}

		/// <summary>
		/// Checks if <paramref name="part"/> is cached already.
		/// </summary>
		/// <param name="part">The key.</param>
		/// <param name="token">The token.</param>
		/// <returns><b>True</b> if that key does exist; <b>False</b> otherwise.</returns>
		public bool Contains(nint part, TokenID token)
		{
			if (!IsEnabled) return false;
			PartTokenIDPair pair = new PartTokenIDPair(part, token);
			return _dict.ContainsKey(pair);
		}


		/// <summary>
		/// Adds the specified <paramref name="part"/>.
		/// </summary>
		/// <param name="part">The part.</param>
		/// <param name="token">The key.</param>
		/// <param name="rulePart">The rule part (<paramref name="part"/> would typically be the result of a GetRule call) (null for empty rule parts).</param>
		/// <param name="rule">The rule string (empty string for empty rule parts).</param>
		public void Add(IntPtr part, TokenID token, nint rulePart, nint rule)
		{
			if (!IsEnabled) return;

			PartTokenIDPair pair = new PartTokenIDPair(part, token);
			PartRulePair rulePair = new PartRulePair(rulePart, rule);

			// Room is made before a new key is inserted, so the new entry can't be evicted by its
			// own insertion.
			if (!_dict.ContainsKey(pair))
			{
				ReleaseSomeSpace();
				_dict.Add(pair, rulePair);
				// New entries start at 0 uses, so they are the first candidates at the next
				// eviction.
				_usage.Add(pair, 0);
			}
			else
			{
				//An update is possible if remote rules are involved
				_dict[pair] = rulePair;
				// Overwriting an existing entry counts as a use.
				_usage[pair] += 1;
			}
			RegisterPair(part, pair);

			// The entry is also filed under the rule's part, so deleting either part drops it.
			// When both parts are the same, one registration is enough.
			if (part != rulePart)
			{
				RegisterPair(rulePart, pair);
			}
		}

		/// <summary>
		/// Release some space to make room.
		/// When the cache is full, the least used pairs are removed, at least a <see cref="CUTOFF_RATIO"/> share of them.
		/// </summary>
		private void ReleaseSomeSpace()
		{
			if (!IsEnabled) return;
			if (IsUnlimited) return;

			// Eviction starts only once the count reaches MaxSize.
			if (_dict.Count < MaxSize) return;

			int min = GetMinUsage();

			// Every entry at or below the threshold goes, so ties can remove more than the cutoff
			// share.
			List<PartTokenIDPair> keys = _usage.Where(entry => entry.Value <= min)
											   .Select(entry => entry.Key)
											   .ToList();

			//ToList is needed to have an insurance against modification during iteration
			foreach (PartTokenIDPair pair in keys)
			{
				RemovePair(pair);
			}
		}

		/// <summary>
		/// Find the minimum usage that will need to be removed to reach 'CUTOFF_RATIO'
		/// </summary>
		private int GetMinUsage()
		{
			// Walks usage levels upward from 0, adding up the entries at each level. Example: 10
			// entries give a target of 4; levels 0, 1 and 2 hold 1, 2 and 3 entries, totals 1, 3,
			// 6, and 2 is returned. With fewer than 3 entries the target rounds to 0 and -1 is
			// returned, so nothing is removed.
			int min = 0, total = 0;
			while (total < (int)(_usage.Count * CUTOFF_RATIO))
			{
				int removedItemCount = _usage.Where(entry => entry.Value == min).Count();
				total += removedItemCount;
				min++;
			}
			return min - 1;
		}

		/// <summary>
		/// Removes the specified <paramref name="part"/>.
		/// </summary>
		/// <param name="part">The part.</param>
		/// <param name="token">The key.</param>
		/// <returns><b>True</b> if that key was found and removed; <b>False</b> otherwise.</returns>
		public bool Remove(nint part, TokenID token)
		{
			if (!IsEnabled) return false;
			PartTokenIDPair pair = new PartTokenIDPair(part, token);
			return RemovePair(pair);
		}

		/// <summary>
		/// Removes all keys with a specified <paramref name="part"/>.
		/// </summary>
		/// <param name="part">The part.</param>
		public void RemovePartKeys(nint part)
		{
			if (!IsEnabled) return;

			HashSet<PartTokenIDPair> pairs;
			// Parts never registered through Add leave the counter unchanged.
			if (_partToPair.TryGetValue(part, out pairs))
			{
				_partToPair.Remove(part);

				foreach (PartTokenIDPair pair in pairs)
				{
					// The pair stays in the other part's set in _partToPair. RemoveDeadLinks drops
					// such links later.
					_dict.Remove(pair);
					_usage.Remove(pair);
				}

				//Used by the live clean up mechanism
				if (_removedParts++%CleanUpPeriod == 0)
				{
					RemoveDeadLinks();
				}
			}
		}

		/// <summary>
		/// The indexer of the GetRuleCache selects the item in the cache at token point 'key'.
		/// </summary>
		/// <param name="part">The part.</param>
		/// <param name="token">The key.</param>
		/// <returns>The <see cref="PartRulePair"/> value.</returns>
		public PartRulePair this[nint part, TokenID token]
		{
			get
			{
				PartTokenIDPair pair = new PartTokenIDPair(part, token);
				// The pair must be cached; call Contains first. A missing key throws
				// KeyNotFoundException here, before _dict is read.
				_usage[pair] += 1;

				return _dict[pair];
			}
		}

		/// <summary>
		/// Clears the cache of all entries - used at restart
		/// </summary>
		public void Clear()
		{
			_dict.Clear();
			_usage.Clear();
			_partToPair.Clear();
			_removedParts = 0;
		}

		/// <summary>
		/// Removes the specified <paramref name="pair"/> remove all trace of it, both from the basic dict and the reverse per-part map.
		/// </summary>
		/// <param name="pair">The part token ID pair.</param>
		/// <returns>True if the pair was found and removed.</returns>
		private bool RemovePair(PartTokenIDPair pair)
		{
			// True only when the pair was cached. _dict is read next on the assumption that both
			// maps share keys.
			bool isLastInstance = _usage.Remove(pair);
			if (isLastInstance)
			{
				PartRulePair part2TokenPair = _dict[pair];

				RemoveFromPartMap(pair.Part, pair);
				if ((IntPtr)part2TokenPair.Part != pair.Part)
				{
					RemoveFromPartMap(part2TokenPair.Part, pair);
				}

				// Removed last because its rule part is read above.
				_dict.Remove(pair);

			}
			return isLastInstance;
		}

		/// <summary>
		/// Registers the specified <paramref name="pair"/> to be removed for 'part'.
		/// </summary>
		/// <param name="part">The part.</param>
		/// <param name="pair">The pair.</param>
		private void RegisterPair(nint part, PartTokenIDPair pair)
		{
			HashSet<PartTokenIDPair> pairs;

			// The set is created on first registration. HashSet ignores duplicates, so
			// re-registering does no harm.
			if(!_partToPair.TryGetValue(part, out pairs))
				_partToPair[part] = pairs = new HashSet<PartTokenIDPair>();	
			
			pairs.Add(pair);
		}

		/// <summary>
		/// Removes this <paramref name="pair"/> from the part-to-pair map.
		/// </summary>
		/// <param name="part">The part.</param>
		/// <param name="pair">The pair.</param>
		private void RemoveFromPartMap(nint part, PartTokenIDPair pair)
		{
			HashSet<PartTokenIDPair> pairs;

			if (_partToPair.TryGetValue(part, out pairs))
			{
				// Empty sets are dropped so the map holds no parts without entries.
				if (pairs.Remove(pair) && pairs.Count == 0)
				{
					//No more data - no need to hold on to this data
					_partToPair.Remove(part);
				}
			}
		}

		/// <summary>
		/// Part handles are unique, so we can use a per-part invalidity method that in case of mass deletion would actually be very good.
		/// In case of other invalidations, or if we want to keep rules between Intent release, we need to cleanup stale links (links to parts we don't care about or are already deleted).
		/// </summary>
		private void RemoveDeadLinks()
		{
			//insurance against modification of the collection in the loop
			List<nint> deadparts = new List<nint>(10240);

			//Go over the parts map
			foreach (KeyValuePair<nint, HashSet<PartTokenIDPair>> entry in _partToPair)
			{
				//for each part look at the pairs HashSet
				HashSet<PartTokenIDPair> pairs = entry.Value;
				//for each pair - look for it in the rules
				List<PartTokenIDPair> deadPairs =
					pairs.Where(partToPair => !_dict.ContainsKey(partToPair)).ToList();

				int deletedItems = deadPairs.Count;
				// A pair is dead once it is no longer in _dict.
				if (deletedItems != 0)
				{
					if (pairs.Count == deletedItems)
					{
						// no more pairs for that part - remove the part records
						deadparts.Add(entry.Key);
					}
					else
					{
						// remove specific items
						foreach (var deadpair in deadPairs)
						{
							// Allowed here: the loop enumerates the outer dictionary and
							// deadPairs, not this set.
							pairs.Remove(deadpair);
						}
					}
				}
			}

			foreach (nint deadpart in deadparts)
			{
				_partToPair.Remove(deadpart);
			}
		}
	}
}
