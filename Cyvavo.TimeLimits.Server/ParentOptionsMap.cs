/*
 * Converts parent settings between a data set holding one row per setting and a collection of
 * ParentOptions keyed by security identifier. ConvertToBizObject groups rows by security id and
 * routes each row's numeric key to a field. ConvertToData flattens each entry back into rows.
 */
using System;
using Cyvavo.TimeLimits.Common;

namespace Cyvavo.TimeLimits.Server
{
	public class ParentOptionsMap : IMap<ParentOptionsData02, ParentOptionsCollection>
	{
		/// <summary>
		/// Integer keys stored in each row; any other value makes ConvertToBizObject throw.
		/// </summary>
		public enum Keys
		{
			MessagesRead = 1,
			Email = 2
		}

		public ParentOptionsCollection ConvertToBizObject(ParentOptionsData02 data)
		{
			if (data == null) throw new ArgumentNullException();
			ParentOptionsCollection options = new ParentOptionsCollection();
			foreach (ParentOptionsData02.ParentRow row in data.Parent)
			{
				SecurityIdSerializable securityId = new SecurityIdSerializable(row.SecurityId);
				// Several rows share one security id, so the entry is created once and later rows
				// fill its other fields.
				if (!options.ContainsKey(securityId)) options.Add(securityId, new ParentOptions());
				ParentOptions parentOptions = options[securityId];
				switch (row.Key)
				{
					case (int)Keys.MessagesRead:
						// A non-numeric value makes int.Parse throw FormatException.
						parentOptions.MessagesRead = (ParentMessage)int.Parse(row.Value);
						break;
					case (int)Keys.Email:
						parentOptions.Email = row.Value;
						break;
					default:
						throw new NotImplementedException();
				}
			}
			return options;
		}

		public ParentOptionsData02 ConvertToData(ParentOptionsCollection bizObject)
		{
			if (bizObject == null) throw new ArgumentNullException();
			ParentOptionsData02 data = new ParentOptionsData02();
			foreach (System.Collections.Generic.KeyValuePair<SecurityIdSerializable, ParentOptions> kvp in bizObject)
			{
				// Off and null settings write no row, so an entry with both is absent after a
				// round trip.
				if (kvp.Value.MessagesRead != ParentMessage.Off)
					data.Parent.AddParentRow(kvp.Key.Sddl, (int)Keys.MessagesRead, ((int)kvp.Value.MessagesRead).ToString());
				if (kvp.Value.Email != null)
					data.Parent.AddParentRow(kvp.Key.Sddl, (int)Keys.Email, kvp.Value.Email);
			}
			return data;
		}

		public ParentOptionsCollection Default()
		{
			return new ParentOptionsCollection();
		}
	}
}
