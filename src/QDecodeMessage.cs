/*
 * Holds one decoded transmission as parsed by MessageDecoder.parseDecode, and prints itself to the
 * console as soon as it is constructed.
 */
using System;

namespace FT8Countries
{
	class QDecodeMessage:QMessage
	{
		internal bool newDecode;
		internal int time;
		internal int snr;
		internal double deltaTime;
		internal int deltaFrequency;
		internal string mode;
		internal string message;
		internal bool lowConfidence;
		internal QDecodeMessage (string id,bool newDecode,int time,int snr,double deltaTime,int deltaFrequency,string mode,
		                        string message,bool lowConfidence)
		{
			this.id=id;
			this.newDecode=newDecode;
			this.time=time;
			this.snr=snr;
			this.deltaTime=deltaTime;
			this.deltaFrequency=deltaFrequency;
			this.mode=mode;
			this.message=message;
			this.lowConfidence=lowConfidence;
			Console.WriteLine (ToString ());
		}

		/// <summary>
		/// time is shown as milliseconds through formatTime, so 3723004 prints as 01:02:03.004, and
		/// deltaTime goes through formatDeltaTime; the other fields print as stored.
		/// </summary>
		public override string ToString() {
			return
				$"Id: {id}, New: {newDecode}, Time: {Formatter.formatTime (time)}, SNR: {snr}, dT: {Formatter.formatDeltaTime (deltaTime)}, dF: {deltaFrequency}, mode: {mode}, message: {message}, lowConfidence: {lowConfidence}";
		}
	}
}
