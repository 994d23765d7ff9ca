/*
 * Holds the fields of a logged contact and renders them as one text line; unlike the decode and
 * close messages, its constructor prints nothing.
 */
namespace FT8Countries
{
	class QLogMessage:QMessage
	{
		/// <summary>
		/// dateTimeOff and dateTimeOn are plain ints, and ToString prints them raw rather than
		/// through Formatter.formatTime.
		/// </summary>
		internal int dateTimeOff;
		internal string dxCall;
		internal string dxGrid;
		internal long dialFrequency;
		internal string mode;
		internal string reportSend;
		internal string reportRec;
		internal string txPower;
		internal string Comments;
		internal string Name;
		internal int dateTimeOn;
		internal QLogMessage (string id,int dateTimeOff,string dxCall,string dxGrid,long dialFrequency,string mode,
		                     string reportSend,string reportRec,string txPower,string Comments,string Name,int dateTimeOn)
		{
			this.id=id;
			this.dateTimeOff=dateTimeOff;
			this.dxCall=dxCall;
			this.dxGrid=dxGrid;
			this.dialFrequency=dialFrequency;
			this.mode=mode;
			this.reportSend=reportSend;
			this.reportRec=reportRec;
			this.txPower=txPower;
			this.Comments=Comments;
			this.Name=Name;
			this.dateTimeOn=dateTimeOn;
		}
		
		public override string ToString()
		{
			// Three interpolated pieces are joined with +, and they list the fields in constructor
			// order.
			return $"Id: {id}, TimeOff: {dateTimeOff}, DxCall: {dxCall}, DxGrid: {dxGrid}, DialFreq: {dialFrequency}, Mode: {mode}, " +
				$"ReportSend: {reportSend}, ReportRec: {reportRec}, TxPwr: {txPower}, Comment: {Comments}, " +
				$"Name: {Name}, TimeOn: {dateTimeOn}";
		}
	}
}
