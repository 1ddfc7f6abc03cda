/*
 * Timed event that starts running when it is built, sums its running periods across suspend/resume
 * pairs and stores itself on stop. For example, start at 0, suspend at 100, resume at 150 and stop
 * at 200 give getElapsed 150 and getDuration 200.
 */
using com.ms.vjsharp.cor;
namespace com.quavanex.catjsystem.catjsyeventlog
{
	[JavaInterfaces("1;com/quavanex/catjsystem/catjsyeventlog/CATILastingEvent;")]
	public class CATLastingEvent:CATEvent, CATILastingEvent
	{
		private bool _isactive;
		private long _elapsedTime;
		private long _lastStartTime;
		
		public CATLastingEvent(CATEventThematics iThematics, CATSession iSession):base(iThematics, CATEventThematics.LASTING_TYPE, iSession)
		{
			_isactive = false;
			_elapsedTime = 0;
			_type = CATEventThematics.LASTING_TYPE;
			_startTime = java.lang.System.currentTimeMillis();
			_lastStartTime = _startTime;
			_isactive = true;
		}
		
		public virtual void  suspend()
		{
			if (_isactive)
			{
				// Only a running event adds time, so repeated suspend calls do not count the same
				// period twice.
				_elapsedTime += java.lang.System.currentTimeMillis() - _lastStartTime;
				_isactive = false;
			}
		}
		
		public virtual void  resume()
		{
			if (!_isactive)
			{
				_lastStartTime = java.lang.System.currentTimeMillis();
				_isactive = true;
			}
		}
		
		public virtual void  stop()
		{
			long now = java.lang.System.currentTimeMillis();
			if (_isactive)
			{
				_isactive = false;
				_elapsedTime += now - _lastStartTime;
			}
			// After stop, _lastStartTime holds the stop time, which makes getDuration the full
			// span; before stop it measures only up to the last resume.
			_lastStartTime = now;
			store();
		}
		
		public virtual long getDuration()
		{
			return _lastStartTime - _startTime;
		}
		
		public virtual long getElapsed()
		{
			return _elapsedTime;
		}
	}
}
