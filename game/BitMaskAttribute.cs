/*
 * Unity property attribute that carries a type given at declaration.
 */
using UnityEngine;
using System;

public class BitMaskAttribute : PropertyAttribute
{
    public System.Type propType;
    public BitMaskAttribute(System.Type aType)
    {
        propType = aType;
    }
}
