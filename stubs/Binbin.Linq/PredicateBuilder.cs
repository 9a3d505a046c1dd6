// Stand-in for the Binbin.Linq package: a predicate builder that joins expression trees.
using System;
using System.Linq.Expressions;

namespace Binbin.Linq
{
    public static class PredicateBuilder
    {
        public static Expression<Func<T, bool>> True<T>()
        {
            return x => true;
        }

        public static Expression<Func<T, bool>> False<T>()
        {
            return x => false;
        }

        public static Expression<Func<T, bool>> Create<T>(Expression<Func<T, bool>> predicate)
        {
            return predicate;
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> first, Expression<Func<T, bool>> second)
        {
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(first.Body, Rebind(second, first.Parameters[0])), first.Parameters);
        }

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> first, Expression<Func<T, bool>> second)
        {
            return Expression.Lambda<Func<T, bool>>(Expression.OrElse(first.Body, Rebind(second, first.Parameters[0])), first.Parameters);
        }

        /// <summary>The second predicate's body, with its parameter replaced by the first one's.</summary>
        private static Expression Rebind<T>(Expression<Func<T, bool>> predicate, ParameterExpression parameter)
        {
            return new ParameterSwap(predicate.Parameters[0], parameter).Visit(predicate.Body);
        }

        private sealed class ParameterSwap : ExpressionVisitor
        {
            private readonly ParameterExpression _from;
            private readonly ParameterExpression _to;

            public ParameterSwap(ParameterExpression from, ParameterExpression to)
            {
                _from = from;
                _to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                return node == _from ? _to : node;
            }
        }
    }
}
