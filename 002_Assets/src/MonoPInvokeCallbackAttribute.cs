/*
 * Empty attribute taking a Type; its constructor stores nothing.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute: Attribute {
    public MonoPInvokeCallbackAttribute(Type type) {}
}
