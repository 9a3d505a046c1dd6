// Stand-in for the Realm package: All<T>() as a LINQ query, run as LINQ to objects over a snapshot of the store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Realms
{
    /// <summary>
    /// Runs any LINQ operator as LINQ to objects over the stored objects, while Realm's query
    /// provider translates only a limited set of operators and throws NotSupportedException for the
    /// rest, so a query that passes here may fail there.
    /// </summary>
    internal sealed class RealmQuery<T> : IOrderedQueryable<T>, IQueryProvider
    {
        private readonly Realm _realm;

        public RealmQuery(Realm realm)
        {
            _realm = realm;
            Expression = Expression.Constant(this, typeof(IQueryable<T>));
        }

        private RealmQuery(Realm realm, Expression expression)
        {
            _realm = realm;
            Expression = expression;
        }

        public Type ElementType => typeof(T);

        public Expression Expression { get; }

        public IQueryProvider Provider => this;

        public IEnumerator<T> GetEnumerator()
        {
            // Each enumeration takes a new snapshot, so it sees the store as it is at that moment,
            // but the result is no IRealmCollection and offers none of Realm's change
            // notifications.
            var source = Rewrite(Expression, out var provider);
            return provider.CreateQuery<T>(source).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public IQueryable CreateQuery(Expression expression)
        {
            var elementType = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
            return (IQueryable)typeof(RealmQuery<T>).GetMethod(nameof(CreateQuery), 1, new[] { typeof(Expression) })
                .MakeGenericMethod(elementType).Invoke(this, new object[] { expression });
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            return new RealmQuery<TElement>(_realm, expression);
        }

        public object Execute(Expression expression)
        {
            var source = Rewrite(expression, out var provider);
            return provider.Execute(source);
        }

        public TResult Execute<TResult>(Expression expression)
        {
            var source = Rewrite(expression, out var provider);
            return provider.Execute<TResult>(source);
        }

        /// <summary>Puts the stored objects in place of every All&lt;T&gt;() root of the query.</summary>
        private Expression Rewrite(Expression expression, out IQueryProvider provider)
        {
            var rewriter = new Rewriter();
            var result = rewriter.Visit(expression);
            provider = rewriter.Provider ?? _realm.Snapshot<T>().AsQueryable().Provider;
            return result;
        }

        internal IQueryable Snapshot() => _realm.Snapshot<T>().AsQueryable();

        /// <summary>
        /// Swaps roots for snapshots, binds a lambda's stray parameters (built apart from the
        /// lambda, as a query builder may do) to the lambda's own by type and name, and lets a
        /// string method on a null member answer false, as the store's queries do.
        /// </summary>
        private sealed class Rewriter : ExpressionVisitor
        {
            private readonly Stack<IReadOnlyList<ParameterExpression>> _scopes = new Stack<IReadOnlyList<ParameterExpression>>();

            public IQueryProvider Provider { get; private set; }

            protected override Expression VisitConstant(ConstantExpression node)
            {
                if (node.Value != null && node.Value.GetType().IsGenericType && node.Value.GetType().GetGenericTypeDefinition() == typeof(RealmQuery<>))
                {
                    var snapshot = (IQueryable)node.Value.GetType().GetMethod(nameof(Snapshot), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(node.Value, null);
                    Provider = Provider ?? snapshot.Provider;
                    return Expression.Constant(snapshot, node.Type);
                }

                return base.VisitConstant(node);
            }

            protected override Expression VisitLambda<TDelegate>(Expression<TDelegate> node)
            {
                _scopes.Push(node.Parameters);
                try
                {
                    return base.VisitLambda(node);
                }
                finally
                {
                    _scopes.Pop();
                }
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                if (_scopes.Any(s => s.Contains(node)))
                {
                    return node;
                }

                foreach (var scope in _scopes)
                {
                    var match = scope.FirstOrDefault(p => p.Type == node.Type && p.Name == node.Name) ?? scope.FirstOrDefault(p => p.Type == node.Type);
                    if (match != null)
                    {
                        return match;
                    }
                }

                return node;
            }

            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                var visited = base.VisitMethodCall(node);
                if (visited is MethodCallExpression call && call.Object != null && call.Object.Type == typeof(string) && !(call.Object is ConstantExpression)
                    && call.Type == typeof(bool) && (call.Method.Name == "Contains" || call.Method.Name == "StartsWith" || call.Method.Name == "EndsWith"))
                {
                    return Expression.AndAlso(Expression.NotEqual(call.Object, Expression.Constant(null, typeof(string))), call);
                }

                return visited;
            }
        }
    }
}
