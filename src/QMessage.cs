/*
 * Abstract base for parsed messages: it holds the sender id and the numeric message type codes
 * that MessageDecoder.decode switches on.
 */
namespace FT8Countries
{
	abstract class QMessage
	{
		public enum MessageType
		{
			HEARTBEAT = 0,
			STATUS = 1,
			DECODE = 2,
			CLEAR = 3,
			REPLY = 4,
			QSO_LOGGED = 5,
			CLOSE = 6,
			REPLAY = 7,
			HALT_TX = 8,
			FREE_TEXT = 9,
			WSPR_DECODE = 10
		}
		
		protected internal string id;
		
		public abstract override string ToString();
		
		internal virtual string Id {
			get { return id; }
		}
	}
}
