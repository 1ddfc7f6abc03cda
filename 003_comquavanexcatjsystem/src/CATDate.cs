/*
 * Holds a calendar day as a millisecond instant in date and renders it as a year-month-day string,
 * as a script call or as Java source. The field calendar is scratch space that every reader resets
 * from date before picking fields, so no call order matters. The int constructor and getYear and
 * getMonth count years from 1900 and months from 0, while ToString and toScript write the real
 * year and a month from 1; SCRIPT_Date converts back.
 */
namespace com.quavanex.catjsystem {
	public class CATDate {
		public CATDate(java.util.Date iDate) : this(iDate.getTime()) {
		}
		/// <summary>
		/// Calendar.getInstance uses the default time zone. The time is set to midnight and field
		/// 14, the milliseconds, to zero, so equal arguments give equal getTime values. Under the
		/// calendar's default lenient mode, an out-of-range month or day rolls over into the next
		/// unit.
		/// </summary>
		public CATDate(int year,int month,int day) {
			calendar = java.util.Calendar.getInstance();
			date = new java.util.Date();
			calendar.set(year + 1900,month,day,0,0,0);
			calendar.set(14,0);
			date.setTime(calendar.getTime().getTime());
		}
		public CATDate(long time) {
			calendar = java.util.Calendar.getInstance();
			date = new java.util.Date();
			date.setTime(time);
			calendar.setTime(date);
		}
		public override string ToString() {
			calendar.setTime(date);
			int year = calendar.get(1);
			int month = calendar.get(2) + 1;
			int day = calendar.get(5);
			string syear_ = java.lang.Integer.toString(year);
			string smonth_;
			// Month and day are padded to two digits; the year is written unpadded.
			if(month < 10) smonth_ = "0" + month;
			else smonth_ = java.lang.Integer.toString(month);
			string sday_;
			if(day < 10) sday_ = "0" + day;
			else sday_ = java.lang.Integer.toString(day);
			return syear_ + "-" + smonth_ + "-" + sday_;
		}
		[System.Obsolete()]
		public virtual int getHours() {
			throw new java.lang.IllegalArgumentException();
		}
		[System.Obsolete()]
		public virtual int getMinutes() {
			throw new java.lang.IllegalArgumentException();
		}
		[System.Obsolete()]
		public virtual int getSeconds() {
			throw new java.lang.IllegalArgumentException();
		}
		[System.Obsolete()]
		public virtual void setHours(int i) {
			throw new java.lang.IllegalArgumentException();
		}
		[System.Obsolete()]
		public virtual void setMinutes(int i) {
			throw new java.lang.IllegalArgumentException();
		}
		[System.Obsolete()]
		public virtual void setSeconds(int i) {
			throw new java.lang.IllegalArgumentException();
		}
		public virtual string toScript(com.quavanex.catjsystem.catjsyscriptengine.CATScriptWriter iWriter) {
			iWriter.needClassForReplay(com.ms.vjsharp.lang.ObjectImpl.getClass(this));
			calendar.setTime(date);
			int year = calendar.get(1);
			int month = calendar.get(2) + 1;
			int day = calendar.get(5);
			return "Date(" + year + ", " + month + ", " + day + ")";
		}
		public virtual string toJava(com.quavanex.catjsystem.catjsyscriptengine.CATScriptWriter iWriter) {
			calendar.setTime(date);
			int year = calendar.get(1);
			int month = calendar.get(2) + 1;
			int day = calendar.get(5);
			// The constructor takes the year counted from 1900 and a month that starts at 0.
			return "new com.quavanex.catjsystem.CATDate(" + (year - 1900) + ", " + (month - 1) + ", " + day + ")";
		}
		/// <summary>
		/// Takes the real year and a month counted from 1, as toScript writes them, and shifts both
		/// to the constructor's offsets.
		/// </summary>
		public static com.quavanex.catjsystem.CATDate SCRIPT_Date(int year,int month,int day) {
			return new com.quavanex.catjsystem.CATDate(year - 1900,month - 1,day);
		}
		public virtual int getDate() {
			calendar.setTime(date);
			return calendar.get(5);
		}
		public virtual int getMonth() {
			calendar.setTime(date);
			return calendar.get(2);
		}
		public virtual int getYear() {
			calendar.setTime(date);
			return calendar.get(1) - 1900;
		}
		public virtual long getTime() {
			return date.getTime();
		}
		private java.util.Calendar calendar;
		private java.util.Date date;
	}
}
