/*
 * Exception types built on ApplicationException whose constructors only forward to the base;
 * ToastException.Handle shows its own message as a toast through the shared toast prefab.
 */
using System;
using UnityEngine;

public class CustomException : ApplicationException
{
    public CustomException()
    {
    }

    public CustomException(string message)
        : base(message)
    {
    }

    public CustomException(string message, Exception inner)
        : base(message, inner)
    {
    }
}

public class ToastException : CustomException
{
    public ToastException()
    {
    }

    public ToastException(string message)
        : base(message)
    {
    }

    public ToastException(string message, Exception inner)
        : base(message, inner)
    {
    }

    public void Handle()
    {
        Toast.Show(this.Message, null, "DynamicPrefabs/UIToast/Toast");
    }
}
