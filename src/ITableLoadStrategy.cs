/*
 * Describes loading one table: its file name, a byte parser that reports success, and the element
 * type.
 */
using System;

public interface ITableLoadStrategy
{
    String FileName { get; }
    bool Load(byte[] bytes);
    Type GetElementType();
}
