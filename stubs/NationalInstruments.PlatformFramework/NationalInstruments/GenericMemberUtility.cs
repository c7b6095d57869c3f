// Stand-in for the host: closes a generic method or type over runtime types and hands back a delegate
// that calls it. A type maker that is given fewer type arguments than its type takes fills each missing
// one with the data descriptor of the value type given (NumericOperations<TValue, TDescriptor>).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using NationalInstruments.DataInfrastructure.Descriptors;

namespace NationalInstruments
{
    /// <summary>Makes a delegate of type <typeparamref name="TDelegate"/> for the given generic type arguments.</summary>
    public interface IGenericMaker<TDelegate>
    {
        TDelegate Make(params Type[] typeArguments);
    }

    public static class GenericMemberUtility
    {
        /// <summary>A maker of parameterless factories of the closed forms of <paramref name="openGenericType"/>.</summary>
        public static IGenericMaker<Func<T>> CreateTypeMaker<T>(Type openGenericType)
        {
            if (!openGenericType.IsGenericTypeDefinition)
            {
                throw new ArgumentException("The type must be an open generic type.", nameof(openGenericType));
            }
            return new Maker<Func<T>>(typeArguments =>
            {
                var closedType = openGenericType.MakeGenericType(CompleteWithDescriptors(openGenericType, typeArguments));
                return () => (T)Activator.CreateInstance(closedType);
            });
        }

        public static IGenericMaker<Func<T1, TResult>> CreateMethodMaker<T1, TResult>(Expression<Func<TResult>> call) =>
            CreateMethodMaker<Func<T1, TResult>>(call);

        public static IGenericMaker<Func<T1, T2, TResult>> CreateMethodMaker<T1, T2, TResult>(Expression<Func<TResult>> call) =>
            CreateMethodMaker<Func<T1, T2, TResult>>(call);

        public static IGenericMaker<Func<T1, T2, T3, T4, T5, TResult>> CreateMethodMaker<T1, T2, T3, T4, T5, TResult>(Expression<Func<TResult>> call) =>
            CreateMethodMaker<Func<T1, T2, T3, T4, T5, TResult>>(call);

        /// <summary>
        /// A maker of delegates that call the static generic method named by <paramref name="call"/>, closed
        /// over the type arguments given to Make; the delegate's arguments and result are cast as needed.
        /// </summary>
        private static IGenericMaker<TDelegate> CreateMethodMaker<TDelegate>(LambdaExpression call)
        {
            var method = (call.Body as MethodCallExpression ?? (call.Body as UnaryExpression)?.Operand as MethodCallExpression)?.Method;
            if (method == null || !method.IsGenericMethod || !method.IsStatic)
            {
                throw new ArgumentException("The expression must call a static generic method.", nameof(call));
            }
            var definition = method.GetGenericMethodDefinition();
            var invoke = typeof(TDelegate).GetMethod("Invoke");
            return new Maker<TDelegate>(typeArguments =>
            {
                var closed = definition.MakeGenericMethod(typeArguments);
                var parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
                var arguments = closed.GetParameters().Select((p, i) => (Expression)Expression.Convert(parameters[i], p.ParameterType));
                var body = Expression.Convert(Expression.Call(closed, arguments), invoke.ReturnType);
                return Expression.Lambda<TDelegate>(body, parameters).Compile();
            });
        }

        /// <summary>Appends, for each missing type argument, the descriptor of the given value type at the same place.</summary>
        private static Type[] CompleteWithDescriptors(Type openGenericType, Type[] typeArguments)
        {
            var count = openGenericType.GetGenericArguments().Length;
            if (typeArguments.Length >= count)
            {
                return typeArguments;
            }
            var completed = typeArguments.ToList();
            for (var i = 0; completed.Count < count; i++)
            {
                var valueType = typeArguments[i % typeArguments.Length];
                completed.Add(DataTypeDescriptors.GetDescriptorType(valueType)
                    ?? throw new NotSupportedException("No data descriptor is known for " + valueType + "."));
            }
            return completed.ToArray();
        }

        /// <summary>Makes each closed form once and keeps it.</summary>
        private sealed class Maker<TDelegate> : IGenericMaker<TDelegate>
        {
            private readonly Func<Type[], TDelegate> _make;
            private readonly ConcurrentDictionary<string, TDelegate> _made = new ConcurrentDictionary<string, TDelegate>();

            public Maker(Func<Type[], TDelegate> make)
            {
                _make = make;
            }

            public TDelegate Make(params Type[] typeArguments) =>
                _made.GetOrAdd(string.Join(",", typeArguments.Select(t => t.AssemblyQualifiedName)), _ => _make(typeArguments));
        }
    }
}
