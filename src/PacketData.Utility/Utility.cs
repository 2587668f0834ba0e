#pragma warning disable 1591

namespace PacketData.Utility {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using Microsoft.FSharp.Core;
  using Microsoft.FSharp.Collections;
  using Microsoft.FSharp.Reflection;
  using PacketData.Model.Enum;
  
  [CompilationMapping(SourceConstructFlags.Module)]
  [AutoOpen]
  public static class Bindings {
    /// <summary>
    /// Marks the two parameters as separate curried arguments for F# callers, so nextFunc can be
    /// partially applied and the result used as a pipeline step.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Result<TOutputA, TOutputB> bindOnSuccess<TInput, TOutputA, TOutputB>(FSharpFunc<TInput, Result<TOutputA, TOutputB>> nextFunc, Result<TInput, TOutputB> successOrFailureInput) {
      // A failure short-circuits: nextFunc is never invoked and the failure item moves unchanged
      // into the new result type.
      if (successOrFailureInput is Result<TInput,TOutputB>.Failure) {
        var input = (Result<TInput, TOutputB>.Failure)successOrFailureInput;
        return Result<TOutputA,TOutputB>.NewFailure(input.item);
      } else {
        // The internal constructor keeps subclasses inside this assembly, and only Success and
        // Failure derive from Result, so anything that is not a Failure can be cast to Success.
        var input = (Result<TInput, TOutputB>.Success)successOrFailureInput;
        return nextFunc.Invoke(input.item);
      }
    }

    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Result<TOutputA, TOutputB> bindOnFail<TInput, TOutputA, TOutputB>(FSharpFunc<TInput, Result<TOutputA, TOutputB>> nextFunc, Result<TOutputA, TInput> successOrFailureInput) {
      // This mirrors bindOnSuccess. Only a failure reaches nextFunc, which can turn it into a
      // recovery. A success passes through with its value as it is.
      if (successOrFailureInput is Result<TOutputA,TInput>.Failure) {
        var input = (Result<TOutputA, TInput>.Failure)successOrFailureInput;
        return nextFunc.Invoke(input.item);
      } else {
        var input = (Result<TOutputA, TInput>.Success)successOrFailureInput;
        return Result<TOutputA,TOutputB>.NewSuccess(input.item);
      }
    }

    /// <summary>
    /// Unwraps a nested result and returns only Item2 of the success tuple; Item1 is discarded. An
    /// outer failure throws "Unrecognized input" and drops its payload. An inner failure throws
    /// with its own string as the message.
    /// </summary>
    public static TInputB unwind<TInputA, TInputB, TOutputA>(Result<Result<Tuple<TInputA, TInputB>, string>, TOutputA> input) {
      Result<Tuple<TInputA, TInputB>, string> innerInput;
      if (input is Result<Result<Tuple<TInputA, TInputB>, string>, TOutputA>.Success) {
        innerInput = ((Result<Result<Tuple<TInputA, TInputB>, string>, TOutputA>.Success)input).item;
      } else {
        throw new System.Exception("Unrecognized input");
      }
      
      if (innerInput is Result<Tuple<TInputA, TInputB>, string>.Failure) {
        var exceptionMsg = ((Result<Tuple<TInputA, TInputB>, string>.Failure)innerInput).item;
        throw new System.Exception(exceptionMsg);
      } else {
        var output = ((Result<Tuple<TInputA, TInputB>, string>.Success)innerInput).item;
        return output.Item2;
      }
    }

    /// <summary>The primary type for representing a result that is either success or failure.</summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    [CompilationMapping(SourceConstructFlags.SumType)]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public abstract class Result<TSuccess,TFailure> : global::System.IEquatable<Result<TSuccess, TFailure>>, global::System.IComparable<Result<TSuccess, TFailure>>, global::System.Collections.IStructuralEquatable, global::System.IComparable, global::System.Collections.IStructuralComparable {
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal Result() { }
      /// <summary>Create a new success value of <c>Result</c>.</summary>
      /// <param name="item">The success value of <c>Result</c>.</param>
      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static Result<TSuccess,TFailure> NewSuccess(TSuccess item) { return new Result<TSuccess,TFailure>.Success(item); }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsSuccess { [global::System.Diagnostics.DebuggerNonUserCode]get { return this is Result<TSuccess, TFailure>.Success; } }

      /// <summary>Create a new failure value of <c>Result</c>.</summary>
      /// <param name="item">The failure value of <c>Result</c>.</param>
      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static Result<TSuccess,TFailure> NewFailure(TFailure item) { return new Result<TSuccess,TFailure>.Failure(item); }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsFailure { [global::System.Diagnostics.DebuggerNonUserCode]get { return this is Result<TSuccess, TFailure>.Failure; } }

      /// <summary>
      /// Success is 0 and Failure is 1, matching the UnionCase indices. Ordering and equality test
      /// this value before they look at the payload.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public int Tag { [global::System.Diagnostics.DebuggerNonUserCode]get { return this is Result<TSuccess, TFailure>.Failure? 1 : 0; } }

      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal object __DebugDisplay() {
        // Renders the value with F# %A structured printing for the DebuggerDisplay attributes on
        // this class and its cases.
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Result<TSuccess, TFailure>, string>>(
          new PrintfFormat<
            FSharpFunc<Result<TSuccess, TFailure>, string>, 
            Unit, 
            string, 
            string, 
            string
           >("%+0.8A")).Invoke(this);
      }

      /// <summary>Returns a value that indicates whether the current instance is less than, equal to, or greater than the specified <c>Result</c>.</summary>
      /// <param name="obj">A <c>Result</c> to compare to this instance.</param>
      /// <returns>A signed number indicating the relative values of this instance and the <c>obj</c> parameter. Returns less than zero if this instance 
      /// is less than <c>obj</c>, zero if this instance is equal to <c>obj</c>or greater than zero if this instance is greater than <c>obj</c>.</returns>
      public int CompareTo(Result<TSuccess, TFailure> obj)
      {
        if (this == null) {
            return (obj == null)? 0 : -1;
        } else if (obj == null) {
            return 1;
        } else {
          // With Tag values 0 and 1, the difference is -1, 0 or 1. Every Success therefore sorts
          // before every Failure, whatever the payloads hold.
          var tagDiff = this.Tag - obj.Tag;

          if (tagDiff == 0) {
              if (this is Result<TSuccess, TFailure>.Success) {
                  var thisVal = ((Result<TSuccess, TFailure>.Success)this);
                  var otherVal = (Result<TSuccess, TFailure>.Success)obj;
                  // Only results of the same case reach this point. The payloads are compared with
                  // F# generic comparison, so a payload type that cannot be compared fails here
                  // rather than at the tag check.
                  return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<TSuccess>(LanguagePrimitives.GenericComparer, thisVal.item, otherVal.item);
              } else {
                  var thisVal = ((Result<TSuccess, TFailure>.Failure)this);
                  var otherVal = (Result<TSuccess, TFailure>.Failure)obj;
                  return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<TFailure>(LanguagePrimitives.GenericComparer, thisVal.item, otherVal.item);
              }
          } else {
              return tagDiff;
          }
        }
      }

      /// <summary>Returns a value that indicates whether the current instance is less than, equal to, or greater than the specified <c>Result</c>.</summary>
      /// <param name="obj">A <c>Result</c> to compare to this instance (must be boxed <c>Result</c> value).</param>
      /// <returns>A signed number indicating the relative values of this instance and the <c>obj</c> parameter. Returns less than zero if this instance 
      /// is less than <c>obj</c>, zero if this instance is equal to <c>obj</c>or greater than zero if this instance is greater than <c>obj</c>.</returns>
      public int CompareTo(object obj)
      {
        // A non-Result argument throws InvalidCastException. A null argument casts to null, so it
        // reaches the null branch and returns 1.
        return this.CompareTo((Result<TSuccess, TFailure>)obj);
      }

      /// <summary>Returns a value that indicates whether the current instance is less than, equal to, or greater than the specified <c>Result</c>.</summary>
      /// <param name="obj">A <c>Result</c> to compare to this instance (must be a boxed <c>Result</c> value).</param>
      /// <param name="comp">An <c>IComparer</c> instance to compare the tag and data in the <c>Result</c> instances.</param>
      /// <returns>A signed number indicating the relative values of this instance and the <c>obj</c> parameter. Returns less than zero if this instance 
      /// is less than <c>obj</c>, zero if this instance is equal to <c>obj</c>or greater than zero if this instance is greater than <c>obj</c>.</returns>
      public int CompareTo(object obj, global::System.Collections.IComparer comp)
      {
        // The cast runs before the null checks, so a non-Result obj throws even though null would
        // be accepted.
        var that = (Result<TSuccess, TFailure>)obj;

        if (this == null) {
            return ((Result<TSuccess, TFailure>)obj == null)? 0 : -1;
        } else if ((Result<TSuccess, TFailure>)obj == null) {
            return 1;
        } else {
          var tagDiff = this.Tag - that.Tag;

          if (tagDiff == 0) {
              if (this is Result<TSuccess, TFailure>.Success) {
                  var thisVal = ((Result<TSuccess, TFailure>.Success)this);
                  var otherVal = (Result<TSuccess, TFailure>.Success)that;
                  // The comparer passed in is used for the payload, not GenericComparer, so
                  // structural comparisons on nested values follow the caller's rules.
                  return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<TSuccess>(comp, thisVal.item, otherVal.item);
              } else {
                  var thisVal = ((Result<TSuccess, TFailure>.Failure)this);
                  var otherVal = (Result<TSuccess, TFailure>.Failure)that;
                  return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<TFailure>(comp, thisVal.item, otherVal.item);
              }
          } else {
              return tagDiff;
          }
        }
      }

      public int GetHashCode(global::System.Collections.IEqualityComparer comp)
      {
        if (this == null) {
            return 0;
        } else {
          int h;

          if (this is Result<TSuccess, TFailure>.Success) {
              var thisVal = ((Result<TSuccess, TFailure>.Success)this);
              h = 0;
              // The constant is cast unchecked because it exceeds int.MaxValue, so it becomes a
              // negative int. When h starts at 0, both shifts add nothing. For a payload hash of 5
              // the result is 5 + (int)0x9e3779b9.
              h = (h << 6) + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<TSuccess>(comp, thisVal.item) + unchecked((int)0x9e3779b9) + (h >> 2));
          } else {
              var thisVal = ((Result<TSuccess, TFailure>.Failure)this);
              h = 1;
              // When h starts at 1, h << 6 adds 64 and h >> 2 adds 0. A Failure with payload hash
              // 5 therefore hashes 64 higher than a Success with the same payload hash, which
              // keeps the two cases apart.
              h = (h << 6) + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<TFailure>(comp, thisVal.item) + unchecked((int)0x9e3779b9) + (h >> 2));
          }

          return h;
        }
      }

      /// <summary>Returns a hash code for this instance.</summary>
      /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
      public override sealed int GetHashCode() { return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

      public bool Equals(object obj, global::System.Collections.IEqualityComparer comp)
      {
        if (this == null) {
            return (obj == null);
        } else {
          var that = obj as Result<TSuccess, TFailure>;

          if (that != null) {
              // Different tags are never equal, even when the payloads would compare equal.
              if (this.Tag == that.Tag) {
                  if (this is Result<TSuccess, TFailure>.Success) {
                      var thisVal = ((Result<TSuccess, TFailure>.Success)this);
                      var otherVal = (Result<TSuccess, TFailure>.Success)that;
                      // The payload equality uses the comparer passed in. Equals(Result) below
                      // uses F# structural equality instead, so the two overloads can disagree for
                      // payloads that a custom comparer treats differently.
                      return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<TSuccess>(comp, thisVal.item, otherVal.item);
                  } else {
                      var thisVal = ((Result<TSuccess, TFailure>.Failure)this);
                      var otherVal = (Result<TSuccess, TFailure>.Failure)that;
                      return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<TFailure>(comp, thisVal.item, otherVal.item);
                  }
              } else {
                  return false;
              }
          } else {
              return false;
          }
        }
      }

      /// <summary>Returns a value indicating whether this instance is equal to a specified <c>Result</c>.</summary>
      /// <param name="obj">A <c>Result</c> to compare to this instance.</param>
      /// <returns><c>true</c> if the current instance is equal to the specified <c>Result</c>; otherwise, <c>false</c>.</returns>
      public bool Equals(Result<TSuccess, TFailure> obj)
      {
        if (this == null) {
            return (obj == null);
        } else {
          if (obj != null) {
              if (this.Tag == obj.Tag) {
                  if (this is Result<TSuccess, TFailure>.Success) {
                      var thisVal = ((Result<TSuccess, TFailure>.Success)this);
                      var otherVal = (Result<TSuccess, TFailure>.Success)obj;
                      // This uses the F# equivalence-relation equality, the mode that stays
                      // consistent with GetHashCode() for use as a dictionary key.
                      return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<TSuccess>(thisVal.item, otherVal.item);
                  } else {
                      var thisVal = ((Result<TSuccess, TFailure>.Failure)this);
                      var otherVal = (Result<TSuccess, TFailure>.Failure)obj;
                      return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<TFailure>(thisVal.item, otherVal.item);
                  }
              } else {
                  return false;
              }
          } else {
              return false;
          }
        }
      }

      /// <summary>Returns a value indicating whether this instance is equal to a specified object.</summary>
      /// <param name="obj">An object to compare to this instance.</param>
      /// <returns><c>true</c> if the current instance is equal to the specified object; otherwise, <c>false</c>.</returns>
      public override sealed bool Equals(object obj)
      {
        // Null or any other type gives false, never an exception. This differs from
        // CompareTo(object), which throws on a wrong type.
        var that = obj as Result<TSuccess, TFailure>;

        if (that != null) {
            return Equals(that);
        } else {
            return false;
        }
      }

      /// <summary>A <c>Success</c> instance of <c>Result</c>. Data accessed by the properties .</summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(Result<,>.SuccessDebugView))]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      public class Success : Result<TSuccess,TFailure> {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly TSuccess item;
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal Success(TSuccess v) {
          this.item = v;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public TSuccess Item { [global::System.Diagnostics.DebuggerNonUserCode]get { return this.item; } }
      }

      /// <summary>A <c>Failure</c> instance of <c>Result</c>. Data accessed by the properties .</summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(Result<,>.FailureDebugView))]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      public class Failure : Result<TSuccess,TFailure> {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly TFailure item;
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal Failure(TFailure v) {
          this.item = v;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public TFailure Item { [global::System.Diagnostics.DebuggerNonUserCode]get { return this.item; } }
      }

      /// <summary>
      /// This type is used only through DebuggerTypeProxy. It shows the payload as Value in place
      /// of the hidden item field.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class SuccessDebugView {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Result<TSuccess, TFailure>.Success successCase;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public SuccessDebugView(Result<TSuccess, TFailure>.Success v) { this.successCase = v; }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public TSuccess Value { [global::System.Diagnostics.DebuggerNonUserCode]get { return this.successCase.item; } }
      }

      [global::System.Runtime.CompilerServices.SpecialName]
      internal class FailureDebugView {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Result<TSuccess, TFailure>.Failure failureCase;
        [global::System.Diagnostics.DebuggerNonUserCode]
        public FailureDebugView(Result<TSuccess, TFailure>.Failure v) { this.failureCase = v; }
        [global::System.Diagnostics.DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public TFailure Value { [global::System.Diagnostics.DebuggerNonUserCode]get { return this.failureCase.item; } }
      }
    }
  }

  /// <summary>Defines a F# interface that contains the byte reading methods.</summary>
  [CompilationMapping(SourceConstructFlags.ObjectType)]
  public interface IByteReader {
    double GetProgress { get; }

    /// <summary>
    /// The offset and length overload gives an explicit position. The single-count overload below
    /// takes only a length.
    /// </summary>
    byte[] ReadBytes(int offset, int length, bool seek);

    byte[] ReadBytes(int numOfBytes, bool seek);

    /// <summary>
    /// The Peek overloads mirror the ReadBytes signatures, including the seek flag.
    /// </summary>
    byte[] PeekBytes(int offset, int length, bool seek);

    byte[] PeekBytes(int numOfBytes, bool seek);

    /// <summary>
    /// Settable, so one reader can switch byte order partway through a stream.
    /// </summary>
    EndiannessType Endianness { get; set; }

    void Close();
  }

  /// <summary>Defines a F# interface that contains most of the File IO methods.</summary>
  [CompilationMapping(SourceConstructFlags.ObjectType)]
  public interface IFileStream {
    double GetProgress { get; }

    /// <summary>
    /// The offset is an int but the returned position is a long, so a position can exceed the int
    /// range even though a single offset cannot.
    /// </summary>
    long Seek(int offset);

    byte[] Read(int numBytes);

    byte[] Peek(int numBytes);

    void Close();
  }
}
