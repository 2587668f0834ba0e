using System;

namespace Compression
{
	internal class IntList
	{
		private int[] items = new int[16];

		private int count;

		public int Count
		{
			get
			{
				return this.count;
			}
		}

		public int this[int index]
		{
			get
			{
				return this.items[index];
			}
		}

		/// <summary>
		/// Returns the index the value was stored at, which is the count before adding.
		/// </summary>
		public int Add(int value)
		{
			bool flag = this.count == this.items.Length;
			// When full, capacity doubles, for example from 16 to 32.
			if (flag)
			{
				int[] array = new int[this.count * 2];
				Array.Copy(this.items, 0, array, 0, this.count);
				this.items = array;
			}
			this.items[this.count] = value;
			int result = this.count;
			int current = this.count;
			this.count = current + 1;
			return result;
		}

		public int[] ToArray()
		{
			int[] array = new int[this.count];
			Array.Copy(this.items, 0, array, 0, this.count);
			return array;
		}
	}
}
