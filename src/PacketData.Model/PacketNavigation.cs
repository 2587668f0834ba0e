/*
 * Holds six readonly values, five ints and an F# list of PreviousPacketState, which are set once
 * by the constructor and read through getters. Equality compares all six fields in declaration
 * order and stops at the first mismatch. Hashing folds the same six fields into one int, so
 * instances that are equal get equal hashes. Ordering compares IncludedLength, then
 * TotalBlockLength, and only on a tie passes both instances to PacketComparer; the plain and
 * comparer-based overloads share those first two steps. In every CompareTo overload, null sorts
 * before any instance.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System;
using System.Collections.Generic;

namespace PacketData.Model
    {        
    [Serializable()]
    public sealed class PacketNavigation : IEquatable<PacketNavigation>, IComparable<PacketNavigation>, System.Collections.IStructuralEquatable, System.IComparable, System.Collections.IStructuralComparable 
    {
        /// <summary>
        /// Internal, so other code in this assembly can read the raw field as well as the getter.
        /// </summary>
        internal readonly int includedLength;

        public int IncludedLength {
            get {
                return includedLength;
            }
        }

        internal readonly int totalBlockLength;

        public int TotalBlockLength {
            get {
                return totalBlockLength;
            }
        }
        
        internal readonly int originalPacketLength;

        public int OriginalPacketLength {
            get {
                return originalPacketLength;
            }
        }
        
        internal readonly int capturedPacketLength;

        public int CapturedPacketLength {
            get {
                return capturedPacketLength;
            }
        }
        
        internal readonly int parserOffset;

        public int ParserOffset {
            get {
                return parserOffset;
            }
        }
        
        /// <summary>
        /// This is the only reference-typed field, so equality and hashing use the list's own
        /// structural Equals and GetHashCode instead of an int comparison.
        /// </summary>
        internal readonly FSharpList<PreviousPacketState> previousPacketStates;

        public FSharpList<PreviousPacketState> PreviousPacketStates {
            get {
                return previousPacketStates;
            }
        }
        
        /// <summary>
        /// Stores each argument as given, with no range or null check. Negative lengths are
        /// accepted, and a null list is kept, which makes hashing throw once it calls into the
        /// list.
        /// </summary>
        public PacketNavigation (int includedLength, int totalBlockLength, int originalPacketLength, int capturedPacketLength, int parserOffset, FSharpList<PreviousPacketState> previousPacketStates) {
            this.includedLength = includedLength;
            this.totalBlockLength = totalBlockLength;
            this.originalPacketLength = originalPacketLength;
            this.capturedPacketLength = capturedPacketLength;
            this.parserOffset = parserOffset;
            this.previousPacketStates = previousPacketStates;
        }
        
        /// <summary>
        /// Orders by IncludedLength first and TotalBlockLength second. For example, lengths 60 and
        /// 64 return -1 at the first step, while 60/100 against 60/80 returns 1 at the second. Only
        /// a tie on both hands the decision to PacketComparer.
        /// </summary>
        public int CompareTo (PacketNavigation obj) {
            if (this != null)
            {
                if (obj != null)
                {
                    int result = includedLength < obj.includedLength ? -1 : includedLength > obj.includedLength ? 1 : 0;
                    if (result < 0)
                    {
                        return result;
                    }
                    
                    if (result > 0)
                    {
                        return result;
                    }
                    
                    result = totalBlockLength < obj.totalBlockLength ? -1 : totalBlockLength > obj.totalBlockLength ? 1 : 0;
                    if (result < 0)
                    {
                        return result;
                    }
                    
                    if (result > 0)
                    {
                        return result;
                    }
                    
                    // The remaining fields are left to PacketComparer, and null is passed as its
                    // third argument.
                    return PacketComparer.ComparePacketNavigations(this, obj, null);
                }
                
                // A null argument sorts first, so any instance compares greater than null.
                return 1;
            }
            
            if (obj != null)
            {
                return -1;
            }
            
            return 0;
        }
        
        public int CompareTo (object obj) {
            // The cast throws InvalidCastException for any other type. A null argument casts to
            // null and yields 1.
            return CompareTo((PacketNavigation)obj)
                ;
        }
        
        /// <summary>
        /// Uses the same two-step int ordering as the typed overload. The comparer comp reaches
        /// only the tie-breaking helper and never the two int comparisons.
        /// </summary>
        public int CompareTo (object obj, System.Collections.IComparer comp) {
            PacketNavigation other = (PacketNavigation)obj;
            if (this != null)
            {
                if (other != null)
                {
                    int result = includedLength < other.includedLength ? -1 : includedLength > other.includedLength ? 1 : 0;
                    if (result < 0)
                    {
                        return result;
                    }
                    
                    if (result > 0)
                    {
                        return result;
                    }
                    
                    result = totalBlockLength < other.totalBlockLength ? -1 : totalBlockLength > other.totalBlockLength ? 1 : 0;
                    if (result < 0)
                    {
                        return result;
                    }
                    
                    if (result > 0)
                    {
                        return result;
                    }
                    
                    return PacketComparer.ComparePacketNavigationsWithComparer(comp, this, other, null);
                }
                
                return 1;
            }
            
            if (other != null)
            {
                return -1;
            }
            
            return 0;
        }
        
        /// <summary>
        /// Folds the fields in reverse declaration order, starting from the list's hash under comp.
        /// Each step adds the next field, the running value shifted left 6, the running value
        /// shifted right 2, and the constant. From 0 with a list hash h, the first step gives
        /// -1640531527 + h. Because IncludedLength is mixed in last, it has been shifted least.
        /// </summary>
        public int GetHashCode (System.Collections.IEqualityComparer comp) {
            if (this != null)
            {
                int hash = 0;
                hash = -1640531527 + (previousPacketStates.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (parserOffset + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (capturedPacketLength + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (originalPacketLength + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (totalBlockLength + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (includedLength + ((hash << 6) + (hash >> 2)));
                return hash;
            }
            
            return 0;
        }
        
        public sealed override int GetHashCode () {
            // The default hash is the structural hash computed with F#'s generic equality
            // comparer.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer)
                ;
        }
        
        /// <summary>
        /// Returns false for any argument that is not a PacketNavigation. Otherwise it checks the
        /// five ints in declaration order and returns false at the first difference, so the list is
        /// compared, using comp, only when all five match.
        /// </summary>
        public bool Equals (object obj, System.Collections.IEqualityComparer comp) {
            if (this != null)
            {
                PacketNavigation other = obj as PacketNavigation;
                if (other == null)
                {
                    return false;
                }
                
                if (includedLength != other.includedLength)
                {
                    return false;
                }
                
                if (totalBlockLength != other.totalBlockLength)
                {
                    return false;
                }
                
                if (originalPacketLength != other.originalPacketLength)
                {
                    return false;
                }
                
                if (capturedPacketLength != other.capturedPacketLength)
                {
                    return false;
                }
                
                if (parserOffset != other.parserOffset)
                {
                    return false;
                }
                
                return previousPacketStates.Equals(other.previousPacketStates, comp);
            }
            
            return obj == null;
        }
        
        public bool Equals (PacketNavigation obj) {
            if (this != null)
            {
                if (obj == null)
                {
                    return false;
                }
                
                if (includedLength != obj.includedLength)
                {
                    return false;
                }
                
                if (totalBlockLength != obj.totalBlockLength)
                {
                    return false;
                }
                
                if (originalPacketLength != obj.originalPacketLength)
                {
                    return false;
                }
                
                if (capturedPacketLength != obj.capturedPacketLength)
                {
                    return false;
                }
                
                if (parserOffset != obj.parserOffset)
                {
                    return false;
                }
                
                // Here the list is compared with F#'s generic equality instead of a supplied
                // comparer.
                return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<PreviousPacketState>>(previousPacketStates, obj.previousPacketStates)
                    ;
            }
            
            return obj == null;
        }
        
        public sealed override bool Equals (object obj) {
            // Null or another type returns false before the typed Equals is reached.
            PacketNavigation other = obj as PacketNavigation;
            if (other != null)
            {
                return Equals(other);
            }
            
            return false;
        }
    }
}
