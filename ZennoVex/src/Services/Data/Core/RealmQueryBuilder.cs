/*
 * Builds a LINQ query over a Realm collection of T from string property names and string values,
 * assembling one predicate expression tree and an optional sort. The public condition methods
 * (ContainsAny, ContainsAll, In, Equal) each turn a property name and values into an Expression
 * through a private builder. HandleExpression then merges that Expression into the shared _where
 * field according to the And/Or flags, and nested builders are folded in by reading their _where
 * through BuildWhere. Build is called last: it starts from realm.All<T>(), wraps the stored
 * predicate in a Queryable.Where call, appends an OrderBy or OrderByDescending call and has the
 * Realm provider create the resulting query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Realms;
using ZennoVex.Extensions;
using ZennoVex.Services.Data.Models;

namespace ZennoVex.Services.Data.Core
{
    /// <summary>
    /// Mutable fluent builder: every public method changes this instance and returns it, so calls
    /// chain and one instance accumulates state across calls.
    /// </summary>
    public class RealmQueryBuilder<T> where T : RealmObject, IData
    {
        /// <summary>
        /// The whole predicate built so far; null means no filter. Where(...) replaces it outright,
        /// and HandleExpression replaces it when neither And nor Or has been called.
        /// </summary>
        private Expression _where;
        /// <summary>
        /// Property access for the sort key, built on its own parameter; only the most recent
        /// OrderBy call is kept, so there is never a secondary sort.
        /// </summary>
        private MemberExpression _orderBy;
        /// <summary>
        /// Chooses OrderBy over OrderByDescending; it is read only when _orderBy is set, and
        /// OrderBy always sets both together.
        /// </summary>
        private bool _ascending;
        /// <summary>
        /// At most one of _andNext and _orNext is true once And() or Or() has run; both stay false
        /// until one of them is called.
        /// </summary>
        private bool _andNext;
        private bool _orNext;

        /// <summary>
        /// Matches rows whose property contains any of the values as a substring, or with isNotIn,
        /// rows containing none of them. An empty list produces null: with And or Or pending that
        /// is ignored, otherwise it replaces _where with null.
        /// </summary>
        public RealmQueryBuilder<T> ContainsAny(string propertyName, IEnumerable<string> values, bool isNotIn = false)
        {
            var expression = BuildContainsAnyExpression(propertyName, values, isNotIn);
            HandleExpression(expression);
            return this;
        }

        /// <summary>
        /// Matches rows whose property contains every value; with isNotIn, rows missing at least
        /// one. For {"a","b"} this gives Contains("a") &amp;&amp; Contains("b"), negated as
        /// !Contains("a") || !Contains("b").
        /// </summary>
        public RealmQueryBuilder<T> ContainsAll(string propertyName, IEnumerable<string> values, bool isNotIn = false)
        {
            var expression = BuildContainsAllExpression(propertyName, values, isNotIn);
            HandleExpression(expression);
            return this;
        }

        /// <summary>
        /// Matches rows whose property equals one of the values after conversion to the property
        /// type; with isNotIn, rows equal to none of them.
        /// </summary>
        public RealmQueryBuilder<T> In(string propertyName, IEnumerable<string> values, bool isNotIn = false)
        {
            var expression = BuildInExpression(propertyName, values, isNotIn);
            HandleExpression(expression);
            return this;
        }

        /// <summary>
        /// An unknown property name yields a null expression, which is treated like the empty-list
        /// case of the other condition methods.
        /// </summary>
        public RealmQueryBuilder<T> Equal(string propertyName, string value)
        {
            var expression = BuildEqualExpression(propertyName, value);
            HandleExpression(expression);
            return this;
        }
        
        /// <summary>
        /// GetProperty returns null for an unknown name, and Expression.Property then throws here
        /// rather than later in Build.
        /// </summary>
        public RealmQueryBuilder<T> OrderBy(string propertyName, bool ascending)
        {
            var item = Expression.Parameter(typeof(T), "T");
            _orderBy = Expression.Property(item, typeof(T).GetProperty(propertyName));
            _ascending = ascending;
            return this;
        }

        /// <summary>
        /// Sets only the mode for later conditions; the existing _where is left untouched until the
        /// next condition arrives.
        /// </summary>
        public RealmQueryBuilder<T> And()
        {
            _andNext = true;
            _orNext = false;
            return this;
        }

        public RealmQueryBuilder<T> Or()
        {
            _orNext = true;
            _andNext = false;
            return this;
        }

        /// <summary>
        /// Folds the other builder's whole predicate in as one group, so A.Or(B) yields A || (B's
        /// predicate). The other builder's ordering and flags are ignored, and nothing changes if
        /// it has no predicate.
        /// </summary>
        public RealmQueryBuilder<T> Or(RealmQueryBuilder<T> wherePartBuilder)
        {
            Or(wherePartBuilder.BuildWhere());
            return this;
        }

        /// <summary>
        /// Same as Or(builder) but joined with AndAlso, giving A &amp;&amp; (B's predicate).
        /// </summary>
        public RealmQueryBuilder<T> And(RealmQueryBuilder<T> wherePartBuilder)
        {
            And(wherePartBuilder.BuildWhere());
            return this;
        }

        /// <summary>
        /// Replaces any predicate built so far regardless of the And/Or flags; passing null clears
        /// the filter.
        /// </summary>
        public RealmQueryBuilder<T> Where(Expression whereClause)
        {
            _where = whereClause;
            return this;
        }
        
        /// <summary>
        /// Copies the other builder's predicate, discarding this builder's own.
        /// </summary>
        public RealmQueryBuilder<T> Where(RealmQueryBuilder<T> builder)
        {
            return this.Where(builder.BuildWhere());
        }

        /// <summary>
        /// Reads state without changing it, so it can be called again, for example against another
        /// Realm instance, and gives the same shape of query.
        /// </summary>
        public IQueryable<T> Build(Realm realm)
        {
            var queryable = realm.All<T>();

            var whereClauseExpression = BuildWhere();
            // With neither a predicate nor a sort, realm.All<T>() is returned untouched.
            if (whereClauseExpression != null || _orderBy != null)
            {
                var whereCallExpression = queryable.Expression;
                var propertyExpression = Expression.Parameter(typeof(T), "T");

                if (whereClauseExpression != null)
                {
                    // Creates a Queryable.Where<T>(source, lambda) call node over the provider's
                    // root expression, using the fresh parameter as the lambda parameter.
                    whereCallExpression = Expression.Call(typeof(Queryable), "Where", new Type[] { queryable.ElementType }, queryable.Expression, Expression.Lambda<Func<T, bool>>(whereClauseExpression, propertyExpression));
                }

                // BuildOrderBy returns its input unchanged when there is no sort, so sorting is
                // always layered on top of the filter call.
                whereCallExpression = BuildOrderBy(propertyExpression, whereCallExpression, queryable);

                // The provider only composes the expression here; no data is read until the query
                // is enumerated.
                queryable = queryable.Provider.CreateQuery<T>(whereCallExpression);
            }

            return queryable;
        }

        /// <summary>
        /// Returns the input expression unchanged when no sort is set, when the member is not a
        /// property, or when building throws; the exception is written to the console and
        /// swallowed, so the query then runs unsorted.
        /// </summary>
        private Expression BuildOrderBy(ParameterExpression propertyExpression, Expression whereCallExpression, IQueryable<T> queryable)
        {
           try
           {
               if (_orderBy != null)
               {
                   // _orderBy is made by OrderBy from a PropertyInfo, so this cast succeeds for
                   // anything OrderBy produced.
                   var member = _orderBy.Member as PropertyInfo;
                   if (member != null)
                   {
                       Expression orderByProperty;
                       Type elementType;

                       // Queryable.OrderBy needs the key type as a generic argument, so each
                       // supported property type gets a matching typed lambda. Any other type
                       // gets a lambda keyed on its own property type.
                       if (member.PropertyType == typeof(DateTimeOffset))
                       {
                           elementType = typeof(DateTimeOffset);
                           orderByProperty = Expression.Lambda<Func<T, DateTimeOffset>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(string))
                       {
                           elementType = typeof(string);
                           orderByProperty = Expression.Lambda<Func<T, string>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(double))
                       {
                           elementType = typeof(double);
                           orderByProperty = Expression.Lambda<Func<T, double>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(double?))
                       {
                           elementType = typeof(double?);
                           orderByProperty = Expression.Lambda<Func<T, double?>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(int))
                       {
                           elementType = typeof(int);
                           orderByProperty = Expression.Lambda<Func<T, int>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(int?))
                       {
                           elementType = typeof(int?);
                           orderByProperty = Expression.Lambda<Func<T, int?>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(long))
                       {
                           elementType = typeof(long);
                           orderByProperty = Expression.Lambda<Func<T, long>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(long?))
                       {
                           elementType = typeof(long?);
                           orderByProperty = Expression.Lambda<Func<T, long?>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(bool))
                       {
                           elementType = typeof(bool);
                           orderByProperty = Expression.Lambda<Func<T, bool>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(bool?))
                       {
                           elementType = typeof(bool?);
                           orderByProperty = Expression.Lambda<Func<T, bool?>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(char))
                       {
                           elementType = typeof(char);
                           orderByProperty = Expression.Lambda<Func<T, char>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(char?))
                       {
                           elementType = typeof(char?);
                           orderByProperty = Expression.Lambda<Func<T, char?>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(byte))
                       {
                           elementType = typeof(byte);
                           orderByProperty = Expression.Lambda<Func<T, byte>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(byte?))
                       {
                           elementType = typeof(byte?);
                           orderByProperty = Expression.Lambda<Func<T, byte?>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(short))
                       {
                           elementType = typeof(short);
                           orderByProperty = Expression.Lambda<Func<T, short>>(_orderBy, propertyExpression);
                       }
                       else if (member.PropertyType == typeof(short?))
                       {
                           elementType = typeof(short?);
                           orderByProperty = Expression.Lambda<Func<T, short?>>(_orderBy, propertyExpression);
                       }
                       else
                       {
                           // The non-generic Expression.Lambda infers the delegate type from the
                           // body, giving Func<T, PropertyType> for any other key type.
                           elementType = member.PropertyType;
                           orderByProperty = Expression.Lambda(_orderBy, propertyExpression);
                       }

                       // The generic arguments {T, key type} must match the lambda's return type
                       // for Expression.Call to find Queryable.OrderBy; a mismatch throws and ends
                       // up in the catch below.
                       whereCallExpression = Expression.Call(
                           typeof(Queryable),
                           _ascending ? "OrderBy" : "OrderByDescending",
                           new Type[] { queryable.ElementType, elementType },
                           whereCallExpression,
                           orderByProperty);
                   }
               }
           }
           catch (Exception e)
           {
               Console.WriteLine(e.Message);
               Console.WriteLine(e);
           }

            return whereCallExpression;
        }

        /// <summary>
        /// Returns the stored predicate as it is; Build and the builder-taking And, Or and Where
        /// overloads of other instances read it through here.
        /// </summary>
        private Expression BuildWhere()
        {
            return _where;
        }

        /// <summary>
        /// The sequence is enumerated more than once (Count, then the loop or FirstOrDefault), so a
        /// lazy source is evaluated repeatedly.
        /// </summary>
        private Expression BuildContainsAnyExpression(string propertyName, IEnumerable<string> values, bool isNotIn)
        {
            if (values.Count() > 1)
            {
                Expression expression = null;
                foreach (var value in values)
                {
                    var containsSingleValueExpression = BuildContainsExpression(propertyName, value, isNotIn);

                    if (expression != null)
                    {
                        // The chain is left-nested: three values give ((c1 || c2) || c3), or with
                        // isNotIn ((!c1 && !c2) && !c3).
                        expression = isNotIn ? 
                            Expression.AndAlso(expression, containsSingleValueExpression) : 
                            Expression.OrElse(expression, containsSingleValueExpression);
                    }
                    else
                    {
                        expression = containsSingleValueExpression;
                    }
                }

                return expression;
            }

            if (values.Count() == 1)
            {
                // With exactly one element, FirstOrDefault returns that sole value.
                return BuildContainsExpression(propertyName, values.FirstOrDefault(), isNotIn);
            }

            // Reached only for an empty sequence.
            return null;
        }

        private Expression BuildContainsAllExpression(string propertyName, IEnumerable<string> values, bool isNotIn)
        {
            if (values.Count() > 1)
            {
                Expression expression = null;
                foreach (var value in values)
                {
                    var containsSingleValueExpression = BuildContainsExpression(propertyName, value, isNotIn);

                    if (expression != null)
                    {
                        // Negating "contains all" flips AndAlso to OrElse, so isNotIn matches rows
                        // missing at least one value.
                        expression = isNotIn ?
                            Expression.OrElse(expression, containsSingleValueExpression) :
                            Expression.AndAlso(expression, containsSingleValueExpression);
                    }
                    else
                    {
                        expression = containsSingleValueExpression;
                    }
                }

                return expression;
            }

            if (values.Count() == 1)
            {
                return BuildContainsExpression(propertyName, values.FirstOrDefault(), isNotIn);
            }

            return null;
        }

        private Expression BuildInExpression(string propertyName, IEnumerable<string> values, bool isNotIn = false)
        {
            // An unknown property name returns null before any value is looked at.
            var propertyInfo = typeof(T).GetProperty(propertyName);
            if (propertyInfo == null)
            {
                return null;
            }

            if (values.Count() > 1)
            {
                Expression expression = null;
                foreach (var value in values)
                {
                    // With several values, each one goes through BuildEqualExpression, so it is
                    // converted to the property type just like a single value.
                    var containsSingleValueExpression = BuildEqualExpression(propertyName, value, isNotIn);

                    if (expression != null)
                    {
                        // With isNotIn, the result is p != v1 && p != v2; otherwise p == v1 || p
                        // == v2.
                        expression = isNotIn ? 
                            Expression.AndAlso(expression, containsSingleValueExpression) : 
                            Expression.OrElse(expression, containsSingleValueExpression);
                    }
                    else
                    {
                        expression = containsSingleValueExpression;
                    }
                }

                return expression;
            }

            if (values.Count() == 1)
            {
                return BuildEqualExpression(propertyName, values.FirstOrDefault(), isNotIn);
            }

            return null;
        }

        /// <summary>
        /// Converts the string to the property type, then compares. For an int? property and "42",
        /// the underlying int is the target, ChangeType yields 42 and the constant is typed int?,
        /// so both operands match. If conversion fails, such as "abc" to int, the error is logged
        /// and tracked, and the default value is compared instead.
        /// </summary>
        private Expression BuildEqualExpression(string propertyName, string value, bool isNot = false)
        {
            var propertyInfo = typeof(T).GetProperty(propertyName);
            if (propertyInfo == null)
            {
                return null;
            }

            var propertyExp = Expression.Property(Expression.Parameter(typeof(T), "T"), propertyInfo);
            // The fallback used when conversion fails: 0 for int, and null for both reference
            // types and Nullable types, since Activator.CreateInstance on a Nullable type returns
            // null.
            object parsedValue = propertyInfo.PropertyType.IsValueType ? Activator.CreateInstance(propertyInfo.PropertyType) : null;
            try
            {
                // Convert.ChangeType cannot target Nullable<>, so the underlying type is used and
                // the boxed result still fits the Nullable constant.
                parsedValue = Convert.ChangeType(value, Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType);
            }
            catch (Exception e)
            {
                Console.WriteLine("Can't change type of - " + value + " - to " + propertyInfo.PropertyType.Name);
                e.TrackError();
            }
            // The constant is given the property's own type so that Equal and NotEqual get
            // operands of the same type.
            var valueExpression = Expression.Constant(parsedValue, propertyInfo.PropertyType);
            if (!isNot)
            {
                return Expression.Equal(propertyExp, valueExpression);
            }
            else
            {
                return Expression.NotEqual(propertyExp, valueExpression);
            }
        }

        private Expression BuildContainsExpression(string propertyName, string value, bool isNot = false)
        {
            var propertyInfo = typeof(T).GetProperty(propertyName);
            if (propertyInfo == null)
            {
                return null;
            }

            // string.Contains is bound to this property as the instance, so the property is
            // expected to be a string.
            var propertyExp = Expression.Property(Expression.Parameter(typeof(T), "T"), propertyInfo);
            object parsedValue = propertyInfo.PropertyType.IsValueType ? Activator.CreateInstance(propertyInfo.PropertyType) : null;
            try
            {
                parsedValue = Convert.ChangeType(value, propertyInfo.PropertyType);
            }
            catch (Exception e)
            {
                Console.WriteLine("Can't change type of - " + value + " - to " + propertyInfo.PropertyType.Name);
                e.TrackError();
            }
            
            var valueExpression = Expression.Constant(parsedValue);
            var method = typeof(string).GetMethod("Contains", new[] { typeof(string) });
            // Builds p.Contains(value) as an instance call on the property expression.
            var methodExpression = Expression.Call(propertyExp, method, valueExpression);
            if (!isNot)
            {
                return methodExpression;
            }

            // With isNot, the call is wrapped to give !p.Contains(value).
            return Expression.Not(methodExpression);
        }
        
        /// <summary>
        /// A null predicate is ignored, so empty or unknown-property conditions leave _where as it
        /// is. The first predicate becomes _where, and later ones nest to the left, as ((a
        /// &amp;&amp; b) &amp;&amp; c).
        /// </summary>
        private void And(Expression predicate)
        {
            if (null == predicate)
            {
                return;
            }

            if (_where != null)
            {
                _where = Expression.AndAlso(_where, predicate);
            }
            else
            {
                _where = predicate;
            }
        }

        /// <summary>
        /// Flags and merges apply left to right, so A, Or, B, And, C gives (A || B) &amp;&amp; C,
        /// not A || (B &amp;&amp; C).
        /// </summary>
        private void Or(Expression predicate)
        {
            if (null == predicate)
            {
                return;
            }

            if (_where != null)
            {
                _where = Expression.OrElse(_where, predicate);
            }
            else
            {
                _where = predicate;
            }
        }

        /// <summary>
        /// Merges one new condition into _where using whichever join mode is pending.
        /// </summary>
        private void HandleExpression(Expression expression)
        {
            // And() and Or() each clear the other's flag, so the last one called decides. Neither
            // flag is cleared here, so every later condition is combined the same way.
            if (_orNext)
            {
                Or(expression);
                return;
            }

            if (_andNext)
            {
                And(expression);
                return;
            }

            // With no join mode pending, the new expression overwrites _where, so two conditions
            // without And() or Or() between them keep only the second. A null here also clears the
            // predicate.
            _where = expression;
        }
    }
}
