/*
 * Exception type with no members of its own beyond what Exception provides.
 */
using System;

public class NotEnoughCoinsException : Exception
{
}
