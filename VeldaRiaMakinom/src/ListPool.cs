using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A pool of reusable lists. Get hands out an empty list, Add clears a list and keeps it for the
	/// next Get, as long as the pool isn't full.
	/// </summary>
	/// <typeparam name="T">The list's item type.</typeparam>
	public class ListPool<T>
	{
		/// <summary>
		/// The maximum number of pooled lists, 0 disables pooling.
		/// </summary>
		private int poolSize = 0;

		/// <summary>
		/// Lists with a capacity above this are trimmed when added, -1 never trims.
		/// </summary>
		private int trimExcessSize = -1;

		private Stack<List<T>> pool;

		private object poolLock = new object();

		public ListPool(int poolSize, int trimExcessSize)
		{
			this.poolSize = poolSize > 0 ? poolSize : 0;
			this.trimExcessSize = trimExcessSize;
			this.pool = new Stack<List<T>>(this.poolSize);
		}

		/// <summary>
		/// The number of lists currently waiting in the pool.
		/// </summary>
		public int Count
		{
			get { return this.pool.Count; }
		}

		/// <summary>
		/// Gets an empty list, a pooled one if available, otherwise a new one.
		/// </summary>
		public List<T> Get()
		{
			lock(this.poolLock)
			{
				if(this.pool.Count > 0)
				{
					return this.pool.Pop();
				}
			}
			return new List<T>();
		}

		/// <summary>
		/// Returns a list to the pool. The list is cleared, so the caller must not use it afterwards.
		/// A null list, a list that is already pooled or a list exceeding the pool size is dropped.
		/// </summary>
		public void Add(List<T> list)
		{
			if(list != null)
			{
				list.Clear();
				if(this.trimExcessSize >= 0 && list.Capacity > this.trimExcessSize)
				{
					list.TrimExcess();
				}
				lock(this.poolLock)
				{
					if(this.pool.Count < this.poolSize && !this.pool.Contains(list))
					{
						this.pool.Push(list);
					}
				}
			}
		}
	}
}
