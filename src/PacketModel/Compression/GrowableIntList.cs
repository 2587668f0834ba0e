using System;

#pragma warning disable 1591

namespace Compression {
    internal class GrowableIntList {
        private int[] values;
        private int count;
        public int Count {
            get {
                return this.count;
            }
        }
        public int this[int index] {
            get {
                return this.values[index];
            }
        }
        public GrowableIntList() {
            this.values = new int[16];
        }
        public int Add(int value) {
            if (this.count == this.values.Length) {
                // Capacity starts at 16 and is never zero, so doubling always makes room; copying
                // only count items keeps amortized cost per Add constant.
                int[] grown = new int[this.count * 2];
                Array.Copy(this.values, 0, grown, 0, this.count);
                this.values = grown;
            }
            this.values[this.count] = value;
            // Returns the slot the value was written to, then advances count.
            return this.count++;
        }
        public int[] ToArray() {
            int[] result = new int[this.count];
            Array.Copy(this.values, 0, result, 0, this.count);
            return result;
        }
    }
}
