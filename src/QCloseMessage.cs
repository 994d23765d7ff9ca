/*
 * Close message carrying only the sender id, which it prints when constructed.
 */
using System;

namespace FT8Countries
{
	class QCloseMessage:QMessage
	{
		internal QCloseMessage (string id)
		{
			this.id = id;
			Console.WriteLine (ToString ());
		}

		public override string ToString()
		{
			return $"Id: {id}";
		}
	}
}
