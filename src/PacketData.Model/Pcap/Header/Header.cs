/*
 * Models the two fixed record layouts of a pcap capture, the global header and a per-packet
 * header, as immutable classes whose fields are set once by their constructors and read through
 * getters. Both classes provide structural equality that compares every field in declaration order
 * and returns at the first mismatch. Both also fold every field into one int hash, so equal
 * instances hash alike. No ordering logic lives here: after the null checks, each CompareTo passes
 * the instances to GlobalHeaderComparison or PacketHeaderComparison. In the typed CompareTo
 * overloads, null sorts before any instance.
 */
using Microsoft.FSharp.Core;
using System;
using System.Collections.Generic;

namespace PacketData.Model.Pcap.Header
{   /// <summary>
    ///
    ///   Global Header 
    ///  
    ///     0                   1                   2                   3   
    ///     0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1 
    ///    +---------------------------------------------------------------+ 
    ///  0 |                          Magic Number                         | 
    ///    +-------------------------------+-------------------------------+ 
    ///  4 |         Major Version         |         Minor Version         | 
    ///    +-------------------------------+-------------------------------+ 
    /// 16 |                           SnapLen                             | 
    ///    +---------------------------------------------------------------+ 
    /// 20 |                         LinkLayerType                         | 
    ///    +---------------------------------------------------------------+ 
    ///    
    /// </summary>
    
    [Serializable()]
    public sealed class GlobalHeader : IEquatable<GlobalHeader>, IComparable<GlobalHeader>, System.Collections.IStructuralEquatable, System.IComparable, System.Collections.IStructuralComparable 
    {
 
        /// <summary>
        /// Stored exactly as passed in. This class neither checks it against any value nor uses it
        /// to decide how the other fields are read.
        /// </summary>
        internal readonly uint magicNumber;
         
        public uint MagicNumber {
            get {
                return magicNumber;
            }
        }
        
        internal readonly ushort majorVersion;
          
        public ushort MajorVersion {
            get {
                return majorVersion;
            }
        }
        
        internal readonly ushort minorVersion;
        
        
           
        public ushort MinorVersion {
            get {
                return minorVersion;
            }
        }
        
        /// <summary>
        /// Takes part in equality and hashing like every other field. For the hash it is cast to
        /// int, so values above int.MaxValue become negative there.
        /// </summary>
        internal readonly uint zoneCorrection;
        
        
           
        public uint ZoneCorrection {
            get {
                return zoneCorrection;
            }
        }
        
        internal readonly uint sigFigs;
        
         
        public uint SigFigs {
            get {
                return sigFigs;
            }
        }
        
        /// <summary>
        /// Stored with no check against IncludedLength in any PacketHeader, so nothing here relates
        /// packet headers to this limit.
        /// </summary>
        internal readonly uint snapLen;
        
         
        public uint SnapLen {
            get {
                return snapLen;
            }
        }
        
        internal readonly uint dataLinkType;
          
        public uint DataLinkType {
            get {
                return dataLinkType;
            }
        }
        
        
        /// <summary>
        /// Takes the seven values in declaration order and stores them without validation, so any
        /// uint or ushort value is accepted.
        /// </summary>
        public GlobalHeader (uint magicNumber, ushort majorVersion, ushort minorVersion, uint zoneCorrection, uint sigFigs, uint snapLen, uint dataLinkType) {
            this.magicNumber = magicNumber;
            this.majorVersion = majorVersion;
            this.minorVersion = minorVersion;
            this.zoneCorrection = zoneCorrection;
            this.sigFigs = sigFigs;
            this.snapLen = snapLen;
            this.dataLinkType = dataLinkType;
        }
        
        /// <summary>
        /// Hands all ordering of two non-null headers to GlobalHeaderComparison, passing null as
        /// the third argument. A null argument sorts first.
        /// </summary>
        public int CompareTo (GlobalHeader obj) {
            if (this != null)
            {
                if (obj != null)
                {
                    return GlobalHeaderComparison.CompareGlobalHeadersByVersion(this, obj, null);
                }
                
                return 1;
            }
            
            if (obj != null)
            {
                return -1;
            }
            
            return 0;
        }
        
        public int CompareTo (object obj) {
            // The cast throws InvalidCastException for a non-GlobalHeader argument, while null
            // casts to null and returns 1.
            return CompareTo((GlobalHeader)obj)
                ;
        }
        
        /// <summary>
        /// The cast runs before anything else, so a non-GlobalHeader argument throws here. On the
        /// non-null path, the helper receives both the raw object and its cast form. The comparer
        /// comp is not forwarded, so the result does not depend on it.
        /// </summary>
        public int CompareTo (object obj, System.Collections.IComparer comp) {
            GlobalHeader other = (GlobalHeader)obj;
            if (this != null)
            {
                return GlobalHeaderComparison.CompareGlobalHeadersToObject(this, obj, other, null);
            }
            
            if (other != null)
            {
                return -1;
            }
            
            return 0;
        }
        
        /// <summary>
        /// Folds the fields in reverse declaration order. The uint fields are cast to int and added
        /// directly, and only the two ushort version fields are hashed through comp. With
        /// DataLinkType 1, the first step gives -1640531527 + 1 = -1640531526.
        /// </summary>
        public int GetHashCode (System.Collections.IEqualityComparer comp) {
            if (this != null)
            {
                int hash = 0;
                hash = -1640531527 + ((int)dataLinkType + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + ((int)snapLen + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + ((int)sigFigs + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + ((int)zoneCorrection + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comp, minorVersion) + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comp, majorVersion) + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + ((int)magicNumber + ((hash << 6) + (hash >> 2)));
                return hash;
            }
            
            return 0;
        }
        
        public sealed override int GetHashCode () {
            // The default hash is the structural hash under F#'s generic equality comparer.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer)
                ;
        }
        
        /// <summary>
        /// Compares the seven fields directly in declaration order and never uses comp, so any
        /// comparer gives the same answer. A non-GlobalHeader argument returns false.
        /// </summary>
        public bool Equals (object obj, System.Collections.IEqualityComparer comp) {
            if (this != null)
            {
                GlobalHeader other = obj as GlobalHeader;
                if (other == null)
                {
                    return false;
                }
                
                if (magicNumber != other.magicNumber)
                {
                    return false;
                }
                
                if (majorVersion != other.majorVersion)
                {
                    return false;
                }
                
                if (minorVersion != other.minorVersion)
                {
                    return false;
                }
                
                if (zoneCorrection != other.zoneCorrection)
                {
                    return false;
                }
                
                if (sigFigs != other.sigFigs)
                {
                    return false;
                }
                
                if (snapLen != other.snapLen)
                {
                    return false;
                }
                
                return dataLinkType == other.dataLinkType;
            }
            
            return obj == null;
        }
        
        /// <summary>
        /// Runs the same field-by-field check as the comparer overload, and the object overload of
        /// Equals reaches this method for any GlobalHeader argument.
        /// </summary>
        public bool Equals (GlobalHeader obj) {
            if (this != null)
            {
                if (obj == null)
                {
                    return false;
                }
                
                if (magicNumber != obj.magicNumber)
                {
                    return false;
                }
                
                if (majorVersion != obj.majorVersion)
                {
                    return false;
                }
                
                if (minorVersion != obj.minorVersion)
                {
                    return false;
                }
                
                if (zoneCorrection != obj.zoneCorrection)
                {
                    return false;
                }
                
                if (sigFigs != obj.sigFigs)
                {
                    return false;
                }
                
                if (snapLen != obj.snapLen)
                {
                    return false;
                }
                
                return dataLinkType == obj.dataLinkType;
            }
            
            return obj == null;
        }
        
        public sealed override bool Equals (object obj) {
            // Null or another type returns false without reaching the typed Equals.
            GlobalHeader other = obj as GlobalHeader;
            if (other != null)
            {
                return Equals(other);
            }
            
            return false;
        }
    }

    /// <summary>
    ///                 Packet Header  
    ///             
    ///  0                   1                   2                   3   
    ///  0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8 9 0 1
    /// +---------------------------------------------------------------+
    /// |                     Timestamp in seconds                      |
    /// +---------------------------------------------------------------+
    /// |                  Timestamp in micro-seconds                   |
    /// +---------------------------------------------------------------+
    /// |                      Included Packet Length                   |
    /// +---------------------------------------------------------------+
    /// |                       Original Packet Length                  |
    /// +---------------------------------------------------------------+
    /// </summary>
    
    [Serializable()]
    public sealed class PacketHeader : IEquatable<PacketHeader>, IComparable<PacketHeader>, System.Collections.IStructuralEquatable, System.IComparable, System.Collections.IStructuralComparable 
    {
        /// <summary>
        /// Whole seconds of the capture time. It is kept apart from the microsecond part, and
        /// equality and hashing treat the two as independent uints.
        /// </summary>
        internal readonly uint timestampSeconds;
        
        
           
        public uint TimestampSeconds {
            get {
                return timestampSeconds;
            }
        }
        
        /// <summary>
        /// No check keeps this below one million, so a value that overflows into the next second is
        /// stored as it is.
        /// </summary>
        internal readonly uint timestampMicroSeconds;
       
        public uint TimestampMicroSeconds {
            get {
                return timestampMicroSeconds;
            }
        }
        
        /// <summary>
        /// Stored independently of OriginalLength. No rule ties the two together, so an
        /// IncludedLength larger than OriginalLength is accepted.
        /// </summary>
        internal readonly uint includedLength;
        
        public uint IncludedLength {
            get {
                return includedLength;
            }
        }
        
        internal readonly uint originalLength;
          
        public uint OriginalLength {
            get {
                return originalLength;
            }
        }
        
        
        /// <summary>
        /// Stores the four values in declaration order with no validation.
        /// </summary>
        public PacketHeader (uint timestampSeconds, uint timestampMicroSeconds, uint includedLength, uint originalLength) {
            this.timestampSeconds = timestampSeconds;
            this.timestampMicroSeconds = timestampMicroSeconds;
            this.includedLength = includedLength;
            this.originalLength = originalLength;
        }
        
        /// <summary>
        /// Hands ordering of two non-null headers to PacketHeaderComparison.ComparePacketHeaders,
        /// with null as the third argument. A null argument sorts first.
        /// </summary>
        public int CompareTo (PacketHeader obj) {
            if (this != null)
            {
                if (obj != null)
                {
                    return PacketHeaderComparison.ComparePacketHeaders(this, obj, null);
                }
                
                return 1;
            }
            
            if (obj != null)
            {
                return -1;
            }
            
            return 0;
        }
        
        public int CompareTo (object obj) {
            // The cast throws for a non-PacketHeader argument, while null returns 1.
            return CompareTo((PacketHeader)obj)
                ;
        }
        
        /// <summary>
        /// Calls ComparePacketHeadersReversed, which is a different helper from the one the typed
        /// overload uses, so the two CompareTo paths need not order a pair of headers the same way.
        /// The comparer comp is not forwarded.
        /// </summary>
        public int CompareTo (object obj, System.Collections.IComparer comp) {
            PacketHeader other = (PacketHeader)obj;
            if (this != null)
            {
                if (other != null)
                {
                    return PacketHeaderComparison.ComparePacketHeadersReversed(this, other, null);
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
        /// Folds the fields in reverse declaration order, casting each uint to int, and never uses
        /// comp. With OriginalLength 60, the first step gives -1640531527 + 60 = -1640531467.
        /// TimestampSeconds is added last.
        /// </summary>
        public int GetHashCode (System.Collections.IEqualityComparer comp) {
            if (this != null)
            {
                int hash = 0;
                hash = -1640531527 + ((int)originalLength + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + ((int)includedLength + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + ((int)timestampMicroSeconds + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + ((int)timestampSeconds + ((hash << 6) + (hash >> 2)));
                return hash;
            }
            
            return 0;
        }
        
        public sealed override int GetHashCode () {
            // The default hash is the structural hash under F#'s generic equality comparer.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer)
                ;
        }
        
        /// <summary>
        /// Compares the four fields in declaration order and never uses comp. A non-PacketHeader
        /// argument returns false.
        /// </summary>
        public bool Equals (object obj, System.Collections.IEqualityComparer comp) {
            if (this != null)
            {
                PacketHeader other = obj as PacketHeader;
                if (other == null)
                {
                    return false;
                }
                
                if (timestampSeconds != other.timestampSeconds)
                {
                    return false;
                }
                
                if (timestampMicroSeconds != other.timestampMicroSeconds)
                {
                    return false;
                }
                
                if (includedLength != other.includedLength)
                {
                    return false;
                }
                
                return originalLength == other.originalLength;
            }
            
            return obj == null;
        }
        
        /// <summary>
        /// Runs the same field-by-field check as the comparer overload, and the object overload of
        /// Equals reaches this method for any PacketHeader argument.
        /// </summary>
        public bool Equals (PacketHeader obj) {
            if (this != null)
            {
                if (obj == null)
                {
                    return false;
                }
                
                if (timestampSeconds != obj.timestampSeconds)
                {
                    return false;
                }
                
                if (timestampMicroSeconds != obj.timestampMicroSeconds)
                {
                    return false;
                }
                
                if (includedLength != obj.includedLength)
                {
                    return false;
                }
                
                return originalLength == obj.originalLength;
            }
            
            return obj == null;
        }
        
        public sealed override bool Equals (object obj) {
            // Null or another type returns false without reaching the typed Equals.
            PacketHeader other = obj as PacketHeader;
            if (other != null)
            {
                return Equals(other);
            }
            
            return false;
        }
    }
}
