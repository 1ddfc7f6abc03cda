/*
 * Tracks the latest, minimum, maximum and running total of int samples, plus their count. setValue
 * and reset are synchronized on the instance; the getters are not. reset only zeroes the count, so
 * the next sample starts the statistics over. The average is the integer quotient of the total by
 * the count.
 */
using vjcommon = com.ms.vjsharp.lang;
namespace com.quavanex.catjsystem.catjsymonitor
{
    using System;
    
    
	public class CATMonitorCounter
	{
		public override string ToString()
		{
			return vjcommon.ObjectImpl.jloToString(this);
		}
		public virtual System.Object MemberwiseClone()
		{
			vjcommon.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		private int currentValue;
		private int minimumValue;
		private int maximumValue;
		private long cumulValue;
		private int nbSamples;
		public CATMonitorCounter()
		{
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public virtual void  setValue(int value)
		{
			// The first sample after construction or reset overwrites all the statistics instead
			// of combining with stale values.
			if (nbSamples == 0)
			{
				this.currentValue = value;
				this.minimumValue = value;
				this.maximumValue = value;
				this.cumulValue = value;
                this.nbSamples = 1;
			}
			else
			{
                this.currentValue = value;
                this.minimumValue = java.lang.Math.min(minimumValue, currentValue);
                this.maximumValue = java.lang.Math.max(maximumValue, currentValue);
                // The total is a long, so many int samples can be summed without int overflow.
                this.cumulValue += currentValue;
                this.nbSamples++;
            }
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public virtual void  reset()
		{
            // Minimum, maximum and current keep their old values until the next setValue. The
            // average reads 0 in the meantime.
            this.nbSamples = 0;
		}

		public virtual int getCurrentValue()
		{
			return this.currentValue;
		}
		
		public virtual int getMaximumValue()
		{
			return this.maximumValue;
		}
		
		public virtual int getMinimumValue()
		{
			return this.minimumValue;
		}
		
		public virtual int getAverageValue()
		{
			// Samples 3, 5 and 8 give 16 / 3 = 5, because the division truncates. With no samples
			// the result is 0 rather than a division by zero.
			return nbSamples == 0 ? 0 : (System.Int32) (this.cumulValue / nbSamples);
		}
	}
}
