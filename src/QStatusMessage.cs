/*
 * Status snapshot parsed by MessageDecoder.parseStatus; it stores the fields and renders them as
 * one line, without printing on construction.
 */
namespace FT8Countries
{
	class QStatusMessage:QMessage
	{
		/// <summary>
		/// The fields follow the order in which parseStatus reads them; dialFrequency is the only
		/// 64-bit value and is read from eight big-endian bytes.
		/// </summary>
		internal long dialFrequency;
		internal string mode;
		internal string dxCall;
		internal string report;
		internal string txMode;
		internal bool txEnabled;
		internal bool transmitting;
		internal bool decoding;
		/// <summary>
		/// rxDF and txDF are 32-bit integers, printed as received with no unit conversion.
		/// </summary>
		internal int rxDF;
		internal int txDF;
		internal string deCall;
		internal string deGrid;
		internal string dxGrid;
		internal bool txWatchdog;
		internal string subMode;
		internal bool fastMode;
		internal QStatusMessage (string id, long dialFrequency, string mode, string dxCall, string report,
		                        string txMode, bool txEnabled, bool transmitting, bool decoding, int rxDF,
		                        int txDF, string deCall, string deGrid, string dxGrid, bool txWatchdog,
		                        string subMode, bool fastMode)
		{
			this.id=id;
			this.dialFrequency=dialFrequency;
			this.mode=mode;
			this.dxCall=dxCall;
			this.report=report;
			this.txMode=txMode;
			this.txEnabled=txEnabled;
			this.transmitting=transmitting;
			this.decoding=decoding;
			this.rxDF=rxDF;
			this.txDF=txDF;
			this.deCall=deCall;
			this.deGrid=deGrid;
			this.dxGrid=dxGrid;
			this.txWatchdog=txWatchdog;
			this.subMode=subMode;
			this.fastMode=fastMode;
		}
		
		/// <summary>
		/// Three interpolated strings are joined with +, listing every field in declaration order.
		/// </summary>
		public override string ToString()
		{
			return $"Id: {id}, dialFreq: {dialFrequency}, mode: {mode}, dxCall: {dxCall}, report: {report}, txMode: {txMode}, txEnabled: {txEnabled}, "
				+ $"transmitting: {transmitting}, decoding: {decoding}, rxDF: {rxDF}, txDF: {txDF}, deCall: {deCall}, deGrid: {deGrid}, "
				+ $"dxGrid: {dxGrid}, txWatchdog: {txWatchdog}, subMode: {subMode}, fastMode: {fastMode}";
		}
	}
}
