// Stand-in for ExitGames.Client.Photon.Hashtable, Photon's property table: a dictionary whose
// indexer gives null for a missing key.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key] {
			get { return TryGetValue(key, out object v) ? v : null; }
			set { base[key] = value; }
		}
	}
}
