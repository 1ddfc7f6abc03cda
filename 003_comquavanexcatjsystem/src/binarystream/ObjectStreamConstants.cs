/*
 * Holds the header value and the one-byte type tags of a binary object stream. Tags cover null,
 * Java primitive wrappers, strings and chars, arrays, vectors, hashtables and dates, user objects,
 * references, classes, extensions and primitive arrays. It is an abstract class holding only
 * constants, so it cannot be instantiated and members are read as ObjectStreamConstants.NAME. The
 * tags run from 0x00 to 0xD0 in steps of 8, so each one is distinct and its low three bits are
 * zero.
 */
using System;
using System.Runtime.InteropServices;

namespace com.quavanex.catjsystem.binarystream
{

//Interface
[ComVisible(false)]
public abstract class ObjectStreamConstants
{

// Version du flot binaire
    public const int MAGIC = unchecked((int)0xFACEDEBE);

// Constantes de codage des objets primitifs Java
    public const sbyte MKNULL       = (sbyte)0x00;
    public const sbyte MKBYTE       = (sbyte)0x08;
    public const sbyte MKSHORT      = (sbyte)0x10;
    public const sbyte MKINTEGER    = (sbyte)0x18;
    public const sbyte MKLONG       = (sbyte)0x20;
    public const sbyte MKFLOAT      = (sbyte)0x28;
    public const sbyte MKDOUBLE     = (sbyte)0x30;
    /// <summary>
    /// Boolean values use two tags, one for true and one for false.
    /// </summary>
    public const sbyte MKBOOLEANT   = (sbyte)0x38;
    public const sbyte MKBOOLEANF   = (sbyte)0x40;
    public const sbyte MKSTRING     = (sbyte)0x48;
    public const sbyte MKCHAR       = (sbyte)0x50;

// Constantes de codage des objets predefinis Java
    public const sbyte MKARRAY      = unchecked((sbyte)0x58);
    public const sbyte MKVECTOR     = unchecked((sbyte)0x60);
    public const sbyte MKHASHTABLE  = unchecked((sbyte)0x68);
    public const sbyte MKDATE       = unchecked((sbyte)0x70);

// Constantes de codage d'objets composites utilisateurs
    public const sbyte MKOBJECT     = unchecked((sbyte)0x78);
    /// <summary>
    /// From 0x80 upward the literals exceed the sbyte range and unchecked wraps them to negative
    /// values, so 0x80 is -128 and 0xD0 is -48; a tag read as an unsigned byte from 0 to 255 would
    /// not equal these constants.
    /// </summary>
    public const sbyte MKREFERENCE  = unchecked((sbyte)0x80);
    public const sbyte MKCLASS      = unchecked((sbyte)0x88);
    public const sbyte MKEXTENSION  = unchecked((sbyte)0x90);

// Constantes de codage des tableaux de primitifs java
    public const sbyte MKARRBOOL    = unchecked((sbyte)0x98);
    public const sbyte MKARRBYTE    = unchecked((sbyte)0xA0);
    public const sbyte MKARRSHORT   = unchecked((sbyte)0xA8);
    public const sbyte MKARRINT     = unchecked((sbyte)0xB0);
    public const sbyte MKARRLONG    = unchecked((sbyte)0xB8);
    public const sbyte MKARRFLOAT   = unchecked((sbyte)0xC0);
    public const sbyte MKARRDOUBLE  = unchecked((sbyte)0xC8);
    public const sbyte MKARRCHAR    = unchecked((sbyte)0xD0);

// Names under which ObjectOutputStream and ObjectInputStream use the tags above
    public const sbyte TYPE_BYTE = MKBYTE, TYPE_SHORT = MKSHORT, TYPE_INTEGER = MKINTEGER, TYPE_LONG = MKLONG, TYPE_FLOAT = MKFLOAT, TYPE_DOUBLE = MKDOUBLE, TYPE_TRUE = MKBOOLEANT, TYPE_FALSE = MKBOOLEANF, TYPE_STRING = MKSTRING, TYPE_CHAR = MKCHAR;
    /// <summary>
    /// Each TYPE_ name is a const alias of one MK tag, for example TYPE_CUSTOM of MKEXTENSION, so
    /// changing an MK value changes its alias as well.
    /// </summary>
    public const sbyte TYPE_ARRAY = MKARRAY, TYPE_VECTOR = MKVECTOR, TYPE_HASHTABLE = MKHASHTABLE, TYPE_DATE = MKDATE, TYPE_OBJECT = MKOBJECT, TYPE_REFERENCE = MKREFERENCE, TYPE_CLASS = MKCLASS, TYPE_CUSTOM = MKEXTENSION;
    public const sbyte TYPE_ARRAYBOOLEAN = MKARRBOOL, TYPE_ARRAYBYTE = MKARRBYTE, TYPE_ARRAYSHORT = MKARRSHORT, TYPE_ARRAYINTEGER = MKARRINT, TYPE_ARRAYLONG = MKARRLONG, TYPE_ARRAYFLOAT = MKARRFLOAT, TYPE_ARRAYDOUBLE = MKARRDOUBLE, TYPE_ARRAYCHAR = MKARRCHAR;
}
}
