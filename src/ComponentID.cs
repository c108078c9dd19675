/*
 * Value identifier that packs component-type flags, a Guid and an unsigned minor number, compared
 * member by member. The Guid-based factories set the IsConstant flag, while the geometry-based
 * factory derives the Guid from the native pointer of a Rhino object and leaves that flag clear,
 * which is what IsReference reports. The pointer is read through a non-public Rhino method that
 * the static constructor binds once through reflection. WithMinor derives sibling ids that share
 * the Major Guid and keep the constant-or-reference flag.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Rhino.Geometry;
using Rhino.Runtime;

namespace EQlib;

/// <summary>
/// A structure to assign identification to components. Two different objects shoud never have the same GUID.
/// Usefull to keep track of components in constraint problems.
/// <code>-----------------------</code>
/// <code> 0: type             </code>
/// <code> 1: major component  </code>
/// <code> 2: minor component  </code>
/// <code>-----------------------</code>
/// </summary>
public struct ComponentID : IEquatable<ComponentID>
{
    /// <summary>
    /// Holds both the type flags and the IsConstant marker, so equality and hashing see both.
    /// </summary>
    private readonly ComponentTypes _component;

    public readonly Guid Major;
    public readonly uint Minor;

    /// <summary>
    /// Masks the stored flags with ComponentTypes.All, so callers see the type without the extra
    /// marker bits.
    /// </summary>
    public ComponentTypes Component => _component & ComponentTypes.All;
    public bool IsReference => (_component & ComponentTypes.IsConstant) == ComponentTypes.None;


    /// <summary>
    /// For deserialization.
    /// </summary>
    private ComponentID(ComponentTypes type, Guid major, uint minor)
    {
        _component = type;
        Major = major;
        Minor = minor;
    }


    /// <summary>
    /// Goes through Create, so a fresh id is marked constant and has type None and minor 0.
    /// </summary>
    public static ComponentID CreateNew()
    {
        return Create(ComponentTypes.None, Guid.NewGuid(), 0);
    }

    public static ComponentID Create(ComponentTypes type, Guid major, uint minor)
    {
        return new ComponentID(type | ComponentTypes.IsConstant, major, minor);
    }

    public static ComponentID Create(ComponentTypes type, GeometryBase geometry, uint minor)
    {
        // Only the 8 pointer bytes fill the first half of the Guid; the rest stay zero, so the id
        // follows that native object's address.
        var ptr = ConstPointer(geometry);
        var bytes = new byte[16];
        BitConverter.GetBytes((long)ptr).CopyTo(bytes, 0);
        var guid = new Guid(bytes);
        return new ComponentID(type, guid, minor);
    }

    static ComponentID()
    {
        // Binds the instance method as an open delegate whose parameter becomes the target; if the
        // method is not found, the null result makes type initialization fail.
        var info = typeof(CommonObject).GetMethod("ConstPointer", BindingFlags.Instance | BindingFlags.NonPublic)!;
        ConstPointer = (ConstPointerDelegate)info.CreateDelegate(typeof(ConstPointerDelegate));
    }

    private delegate nint ConstPointerDelegate(GeometryBase geometry);
    private static readonly ConstPointerDelegate ConstPointer;


    public ComponentID WithMinor(ComponentTypes type, uint minor)
    {
        // Takes the new type but copies only the IsConstant bit from this id, so other old type
        // bits are dropped.
        return new ComponentID(type | (_component & ComponentTypes.IsConstant), Major, minor);
    }
    
    
    /* -- object override & equality ------------------------------- */
    // Equals from IEquatable
    public bool Equals(ComponentID other) =>
        Major == other.Major &&
        _component == other._component &&
        Minor == other.Minor;


    // Equals from object
    public override bool Equals(object? obj) => obj is ComponentID other && Equals(other);


    public override int GetHashCode()
    {
        // Folds component, Major and Minor in that fixed order, so ids that are Equal give the
        // same hash.
        const int primeFactor = -1521134295;

        var hashCode = -2007550706;
        hashCode = hashCode * primeFactor + _component.GetHashCode();
        hashCode = hashCode * primeFactor + Major.GetHashCode();
        hashCode = hashCode * primeFactor + Minor.GetHashCode();
        return hashCode;
    }


    public static bool operator ==(ComponentID left, ComponentID right) => left.Equals(right);
    public static bool operator !=(ComponentID left, ComponentID right) => !left.Equals(right);
}
