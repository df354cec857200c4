/*
 * Builds a JavaScript function as a string in postfix order: Long, Double, Decimal and Identity
 * push an operand onto a stack, each operation pops its operands and pushes one parenthesised
 * string, and ToString pops the top and wraps it as a function of IdentityVariable. Operands must
 * be pushed before the operation that uses them, and IsValid tells when exactly one expression is
 * left. For identity "x", the calls Identity(), Long(2), Multiply() leave "(x)*(2)", and ToString
 * then gives "function(x){return ((x)*(2));}".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Pleasant.Numeric.Measures
{
    /// <summary>
    /// A simple class to construct equivalent javascript expressions using the singleton IdentityVariable
    /// </summary>
    public class JavascriptExpressionBuilder : IExpressionBuilder
    {
        /// <summary>
        /// Holds the finished sub-expressions with the most recent on top; an operation called with
        /// too few entries makes Pop throw InvalidOperationException.
        /// </summary>
        private Stack<string> _expressionStack;
        
        public string IdentityVariable { get; protected set; }

        public JavascriptExpressionBuilder(string identyVar)
        {
            _expressionStack = new Stack<string>();
            IdentityVariable = identyVar;
        }
        
        public IExpressionBuilder Long(long value) {_expressionStack.Push(value.ToString()); return this; }

        /// <summary>
        /// The invariant culture keeps a dot as the decimal separator, so 1.5 becomes "1.5"
        /// whatever the server culture is.
        /// </summary>
        public IExpressionBuilder Double(double value) {_expressionStack.Push(value.ToString(CultureInfo.InvariantCulture)); return this; }

        public IExpressionBuilder Decimal(decimal value) {_expressionStack.Push(value.ToString(CultureInfo.InvariantCulture)); return this; }

        public IExpressionBuilder Add() { BinaryOperation("+"); return this; }

        public IExpressionBuilder Multiply() { BinaryOperation("*"); return this; }

        public IExpressionBuilder Divide() { BinaryOperation("/"); return this; }

        public IExpressionBuilder Logarithm() { UnaryOperation("Math.log"); return this; }

        public IExpressionBuilder Exponent() { UnaryOperation("Math.exp"); return this; }

        public IExpressionBuilder Power() 
        {
            // The exponent is popped first because it was pushed last: Identity(), Long(3),
            // Power() gives "Math.pow((x),(3))".
            var arg2 = _expressionStack.Pop();
            var arg1 = _expressionStack.Pop();
            _expressionStack.Push(string.Format("Math.pow(({0}),({1}))", arg1, arg2));
            return this; 
        }

        public IExpressionBuilder Identity() { _expressionStack.Push(IdentityVariable); return this; }

        private void UnaryOperation(string operation)
        {
            var argument = _expressionStack.Pop();
            _expressionStack.Push(string.Format("{0}({1})", operation, argument));
        }

        private void BinaryOperation(string operation)
        {
            // The same order rule applies here: Long(6), Long(3), Divide() gives "(6)/(3)", not
            // "(3)/(6)".
            var arg2 = _expressionStack.Pop();
            var arg1 = _expressionStack.Pop();
            _expressionStack.Push(string.Format("({0}){1}({2})", arg1, operation, arg2));
        }

        /// <summary>
        /// Generate a javascript callable function notation as a string.
        /// function(IdentityVariable){return (MathExpression);}
        /// </summary>
        public override string ToString()
        {
            // Pop removes the expression, so a second call without new pushes finds the stack
            // empty and throws.
            return string.Format("function({0}){{return ({1});}}", IdentityVariable, _expressionStack.Pop());
        }

        public bool IsValid
        {
            get { return _expressionStack.Count == 1; }
        }

        public bool IsEmpty
        {
            get { return !_expressionStack.Any(); }
        }

        public void Reset()
        {
            _expressionStack.Clear();
        }
    }
}
