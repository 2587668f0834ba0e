using System;
using System.Reflection;
using System.Text;

internal sealed class ReflectionBinder : Binder
{
    private Type returnType;
    private Type[] typeArguments;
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

    public override void ReorderArgumentArray(ref object[] args, object state)
    {
    }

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
    public PointerTypeName(TypeName c) : base(c)
    {
    }

    public override Stage Kind
    {
        get
        {
            return Stage.Pointer;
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
            return base.BaseName + "*, " + Assembly.Text;
        }
    }
}

internal sealed class ByRefTypeName : TypeWrapper
{
    public ByRefTypeName(TypeName c) : base(c)
    {
    }

    public override Stage Kind
    {
        get
        {
            return Stage.ByRef;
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

internal class ElementTypeTable
{
    public Permission info;
    public int lower;
    public int upper;
    public int width;
    public int offset;
    public TypeName defaultType;
    public int flags;

    internal static int GetSizeCode(int c)
    {
        switch (c)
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
    public int Position;

    public virtual Stage Kind
    {
        get
        {
            return Stage.Simple;
        }
    }

    public bool IsSimple
    {
        get
        {
            return Kind == Stage.Simple;
        }
    }

    public bool IsGeneric
    {
        get
        {
            return Kind == Stage.Generic;
        }
    }

    public bool IsArray
    {
        get
        {
            return Kind == Stage.Array;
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

    public TypeName(string c) : base(c)
    {
    }
}

internal sealed class TypeResolver
{
    static TypeResolver()
    {
        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
    }

    internal static Type ResolveType(TypeName c)
    {
        Type type = Type.GetType(c.QualifiedName);
        if (type == null)
        {
            type = Type.GetType(c.BaseName);
            if (type == null && c.BaseName != "<Module>")
            {
                throw new InvalidOperationException(string.Format("No Type: {0}", c.QualifiedName));
            }
        }

        return type;
    }

    internal static Type[] ResolveTypes(TypeName[] c)
    {
        Type[] types = new Type[c.Length];
        for (int i = 0; i < c.Length; i++)
        {
            types[i] = ResolveType(c[i]);
        }

        return types;
    }

    private static Assembly OnAssemblyResolve(object c, ResolveEventArgs e)
    {
        Assembly assembly = typeof(DynamicMethodBuilder).Assembly;
        if (e.Name == assembly.FullName)
        {
            return assembly;
        }

        return null;
    }

    internal static int MapElementCode(int c)
    {
        switch (c)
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

    internal TypeWrapper(TypeName c) : base(string.Empty)
    {
        wrappedType = c;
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

    public GenericTypeName(TypeName c, int e) : base(c)
    {
        argumentCount = e;
    }

    public override Stage Kind
    {
        get
        {
            return Stage.Generic;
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

    private string BuildArgumentList()
    {
        System.Text.StringBuilder c = new System.Text.StringBuilder();
        c.Append("[");
        for (int i = 0; i < argumentCount; i++)
        {
            if (i < argumentCount - 1)
            {
                c.Append(",");
            }
        }

        c.Append("]");
        return c.ToString();
    }
}
