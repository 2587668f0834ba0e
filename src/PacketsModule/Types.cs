/*
 * Defines wrapper objects that build the text of type names and a reflection binder that matches
 * members by exact type equality. A simple TypeName pairs a base name with assembly text, and the
 * TypeWrapper subclasses add a pointer "*", by-ref "&" or generic "[,,]" suffix to the name they
 * wrap. TypeResolver turns those qualified names into runtime Types through Type.GetType. Its
 * static constructor also hooks AssemblyResolve so that a request for the assembly holding
 * AssemblyMarker is answered with that loaded assembly. ReflectionBinder chooses fields, methods
 * and properties, and closes generic method definitions over its stored type arguments before
 * comparing parameters.
 */
using System;
using System.Reflection;
using System.Text;

/// <summary>
/// A Binder that accepts only exact type matches and returns the first candidate in the match array
/// that fits, or null when none fits.
/// </summary>
internal sealed class ReflectionBinder : Binder
{
    /// <summary>
    /// The return type that SelectMethod requires; SelectProperty ignores it because its own
    /// returnType parameter shadows this field.
    /// </summary>
    private Type returnType;
    private Type[] typeArguments;
    /// <summary>
    /// False for the one-argument constructor and for a null or empty array, so those binders
    /// accept only non-generic methods.
    /// </summary>
    private bool hasTypeArguments;

    public ReflectionBinder(Type returnType)
    {
        this.returnType = returnType;
    }

    public ReflectionBinder(Type returnType, Type[] typeArguments)
    {
        this.returnType = returnType;
        this.typeArguments = typeArguments;
        hasTypeArguments = typeArguments != null && typeArguments.Length != 0;
    }

    /// <summary>
    /// Compares each field's declared type with value.GetType() exactly, so a field typed object
    /// does not match a string value.
    /// </summary>
    public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object value, System.Globalization.CultureInfo culture)
    {
        for (int i = 0; i < match.Length; i++)
        {
            FieldInfo field = match[i];
            if (field.FieldType.Equals(value.GetType()))
            {
                return field;
            }
        }

        return null;
    }

    /// <summary>
    /// With type arguments, only generic definitions of the same arity are kept and they are closed
    /// before parameters are checked, so the MethodBase returned is the constructed method. Without
    /// type arguments, every generic definition is skipped; state is always null.
    /// </summary>
    public override MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match, ref object[] args, ParameterModifier[] modifiers, System.Globalization.CultureInfo culture, string[] names, out object state)
    {
        state = null;
        for (int i = 0; i < match.Length; i++)
        {
            MethodBase method = match[i];
            if (hasTypeArguments)
            {
                if (!method.IsGenericMethodDefinition)
                {
                    continue;
                }

                if (method.GetGenericArguments().Length != typeArguments.Length)
                {
                    continue;
                }

                // The cast assumes a generic method definition is a MethodInfo, since constructors
                // cannot be generic definitions.
                method = ((MethodInfo)method).MakeGenericMethod(typeArguments);
            }
            else if (method.IsGenericMethodDefinition)
            {
                continue;
            }

            if (this.ParametersMatch(method.GetParameters(), args))
            {
                return method;
            }
        }

        return null;
    }

    /// <summary>
    /// Only InvalidCastException becomes a null result; other exceptions thrown by
    /// Convert.ChangeType, such as FormatException, reach the caller.
    /// </summary>
    public override object ChangeType(object value, Type type, System.Globalization.CultureInfo culture)
    {
        try
        {
            return System.Convert.ChangeType(value, type);
        }
        catch (InvalidCastException)
        {
            return null;
        }
    }

    /// <summary>
    /// BindToMethod always sets state to null and never reorders args, so there is nothing to undo
    /// here.
    /// </summary>
    public override void ReorderArgumentArray(ref object[] args, object state)
    {
    }

    /// <summary>
    /// Follows the same generic filtering as BindToMethod and adds an exact return-type check
    /// against the field. Non-MethodInfo candidates such as constructors skip that check and are
    /// judged on parameter types alone.
    /// </summary>
    public override MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match, Type[] types, ParameterModifier[] modifiers)
    {
        for (int i = 0; i < match.Length; i++)
        {
            MethodBase method = match[i];
            if (hasTypeArguments)
            {
                if (!method.IsGenericMethodDefinition)
                {
                    continue;
                }

                if (method.GetGenericArguments().Length != typeArguments.Length)
                {
                    continue;
                }
            }
            else if (method.IsGenericMethodDefinition)
            {
                continue;
            }

            MethodInfo methodInfo = method as MethodInfo;
            if (methodInfo != null)
            {
                if (hasTypeArguments)
                {
                    // The method is closed before its return type is read, so a generic T return
                    // becomes the concrete type that is compared with returnType.
                    method = methodInfo = methodInfo.MakeGenericMethod(typeArguments);
                }

                if (!methodInfo.ReturnType.Equals(returnType))
                {
                    continue;
                }
            }

            if (ParametersMatch(method.GetParameters(), types))
            {
                return method;
            }
        }

        return null;
    }

    /// <summary>
    /// Keeps a property only when its type equals the returnType argument exactly and its index
    /// parameter types equal indexes; a non-indexed property needs an empty indexes array.
    /// </summary>
    public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, Type returnType, Type[] indexes, ParameterModifier[] modifiers)
    {
        for (int i = 0; i < match.Length; i++)
        {
            PropertyInfo property = match[i];
            if (!property.PropertyType.Equals(returnType))
            {
                continue;
            }

            if (ParametersMatch(property.GetIndexParameters(), indexes))
            {
                return property;
            }
        }

        return null;
    }

    /// <summary>
    /// Counts must match. A null argument fits a reference type or a Nullable&lt;T&gt; parameter
    /// but not another value type: null for int fails, while null for int? or string passes. A
    /// non-null argument must have exactly the parameter's type.
    /// </summary>
    private bool ParametersMatch(System.Reflection.ParameterInfo[] parameters, object[] args)
    {
        if (parameters.Length != args.Length)
        {
            return false;
        }

        for (int i = 0; i < parameters.Length; i++)
        {
            if (args[i] == null)
            {
                if (parameters[i].ParameterType.IsValueType && Nullable.GetUnderlyingType(parameters[i].ParameterType) == null)
                {
                    return false;
                }

                continue;
            }

            if (!parameters[i].ParameterType.Equals(args[i].GetType()))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Pairwise exact equality of declared parameter types, so no conversion or inheritance is
    /// accepted.
    /// </summary>
    private static bool ParametersMatch(System.Reflection.ParameterInfo[] parameters, Type[] types)
    {
        if (parameters.Length != types.Length)
        {
            return false;
        }

        for (int i = 0; i < parameters.Length; i++)
        {
            if (!parameters[i].ParameterType.Equals(types[i]))
            {
                return false;
            }
        }

        return true;
    }
}

internal sealed class PointerTypeName : TypeWrapper
{
    public PointerTypeName(TypeName elementType) : base(elementType)
    {
    }

    public override TypeNameKind Kind
    {
        get
        {
            return TypeNameKind.Pointer;
        }
    }

    public override string BaseName
    {
        get
        {
            return base.BaseName + "*";
        }
    }

    public override string QualifiedName
    {
        get
        {
            // The suffix is added to the wrapped base name and then the wrapped type's assembly
            // text, e.g. "Foo*, Asm" for base name "Foo" and assembly text "Asm".
            return base.BaseName + "*, " + Assembly.Text;
        }
    }
}

internal sealed class ByRefTypeName : TypeWrapper
{
    public ByRefTypeName(TypeName elementType) : base(elementType)
    {
    }

    public override TypeNameKind Kind
    {
        get
        {
            return TypeNameKind.ByRef;
        }
    }

    public override string BaseName
    {
        get
        {
            return base.BaseName + "&";
        }
    }

    public override string QualifiedName
    {
        get
        {
            return base.BaseName + "&, " + Assembly.Text;
        }
    }
}

/// <summary>
/// A plain data holder whose public fields are set and read elsewhere; GetSizeCode is a fixed
/// lookup that returns -1 for any code not listed.
/// </summary>
internal class ElementTypeTable
{
    public Permission info;
    public int lower;
    public int upper;
    public int width;
    public int offset;
    public TypeName defaultType;
    public int flags;

    internal static int GetSizeCode(int code)
    {
        switch (code)
        {
            case 38:
                return -19;
            case 40:
                return -12;
            case 44:
                return -22;
            case 50:
                return -30;
            case 56:
                return -20;
            case 57:
                return -13;
            case 58:
                return -6;
            case 59:
                return -23;
            case 60:
                return -32;
            case 63:
                return -5;
        }

        return -1;
    }
}

internal class TypeName : RecordBase
{
    private TextHolder assembly;
    private string qualifiedName;
    /// <summary>
    /// A public, freely settable field; nothing in this class reads or writes it.
    /// </summary>
    public int Position;

    public virtual TypeNameKind Kind
    {
        get
        {
            return TypeNameKind.Simple;
        }
    }

    public bool IsSimple
    {
        get
        {
            return Kind == TypeNameKind.Simple;
        }
    }

    public bool IsGeneric
    {
        get
        {
            return Kind == TypeNameKind.Generic;
        }
    }

    public bool IsArray
    {
        get
        {
            return Kind == TypeNameKind.Array;
        }
    }

    public virtual TextHolder Assembly
    {
        get
        {
            return assembly;
        }
        set
        {
            assembly = value;
        }
    }

    /// <summary>
    /// The result is cached on first read, so setting Assembly afterwards does not change the value
    /// returned for a simple name.
    /// </summary>
    public virtual string QualifiedName
    {
        get
        {
            if (qualifiedName == null)
            {
                qualifiedName = base.BaseName + ", " + Assembly.Text;
            }

            return qualifiedName;
        }
    }

    public TypeName(string name) : base(name)
    {
    }
}

internal sealed class TypeResolver
{
    static TypeResolver()
    {
        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
    }

    /// <summary>
    /// First tries the assembly-qualified name, then the bare base name. A failed lookup throws,
    /// except when the base name is "&lt;Module&gt;", in which case null is returned.
    /// </summary>
    internal static Type ResolveType(TypeName typeName)
    {
        Type type = Type.GetType(typeName.QualifiedName);
        if (type == null)
        {
            type = Type.GetType(typeName.BaseName);
            if (type == null && typeName.BaseName != "<Module>")
            {
                throw new InvalidOperationException(string.Format("No Type: {0}", typeName.QualifiedName));
            }
        }

        return type;
    }

    /// <summary>
    /// Resolves names in order into a parallel array and stops at the first name that throws.
    /// </summary>
    internal static Type[] ResolveTypes(TypeName[] typeNames)
    {
        Type[] types = new Type[typeNames.Length];
        for (int i = 0; i < typeNames.Length; i++)
        {
            types[i] = ResolveType(typeNames[i]);
        }

        return types;
    }

    /// <summary>
    /// Answers only an exact full-name match with AssemblyMarker's assembly. Returning null lets
    /// the runtime continue its normal failure path for any other name.
    /// </summary>
    private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
    {
        Assembly assembly = typeof(AssemblyMarker).Assembly;
        if (args.Name == assembly.FullName)
        {
            return assembly;
        }

        return null;
    }

    /// <summary>
    /// Unlisted codes map to -1, as in ElementTypeTable.GetSizeCode.
    /// </summary>
    internal static int MapElementCode(int code)
    {
        switch (code)
        {
            case 68:
                return -17;
            case 70:
                return -127;
            default:
                return -1;
        }
    }
}

/// <summary>
/// Forwards name and assembly to the wrapped TypeName, so setting Assembly on a wrapper changes the
/// inner name's assembly. Setting BaseName throws NotSupportedException.
/// </summary>
internal abstract class TypeWrapper : TypeName
{
    private TypeName wrappedType;

    public TypeName WrappedType
    {
        get
        {
            return wrappedType;
        }
    }

    public override string BaseName
    {
        get
        {
            return wrappedType.BaseName;
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    public override string QualifiedName
    {
        get
        {
            return wrappedType.QualifiedName;
        }
    }

    public override TextHolder Assembly
    {
        get
        {
            return wrappedType.Assembly;
        }
        set
        {
            wrappedType.Assembly = value;
        }
    }

    /// <summary>
    /// The empty string is passed to the base only to satisfy its constructor, because every name
    /// read is forwarded to wrappedType.
    /// </summary>
    internal TypeWrapper(TypeName typeName) : base(string.Empty)
    {
        wrappedType = typeName;
    }
}

internal sealed class GenericTypeName : TypeWrapper
{
    private int argumentCount;

    public int ArgumentCount
    {
        get
        {
            return argumentCount;
        }
    }

    public GenericTypeName(TypeName typeName, int arity) : base(typeName)
    {
        argumentCount = arity;
    }

    public override TypeNameKind Kind
    {
        get
        {
            return TypeNameKind.Generic;
        }
    }

    public override string BaseName
    {
        get
        {
            return base.BaseName + BuildArgumentList();
        }
    }

    public override string QualifiedName
    {
        get
        {
            return base.BaseName + BuildArgumentList() + ", " + Assembly.Text;
        }
    }

    /// <summary>
    /// Writes a comma for every argument except the last: arity 3 gives "[,,]", arity 2 gives
    /// "[,]", and arity 1 or 0 gives "[]".
    /// </summary>
    private string BuildArgumentList()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append("[");
        for (int i = 0; i < argumentCount; i++)
        {
            if (i < argumentCount - 1)
            {
                builder.Append(",");
            }
        }

        builder.Append("]");
        return builder.ToString();
    }
}
