using System;
using System.Runtime.InteropServices;

namespace com.quavanex.catjsystem.binarystream
{

//Interface
[ComVisible(false)]
public interface ObjectStreamConstants
{

// Version du flot binaire
    const int MAGIC = unchecked((int)0xFACEDEBE);

// Constantes de codage des objets primitifs Java
    const sbyte MKNULL       = (sbyte)0x00;
    /// <summary>
    /// Type tags are multiples of 8 so the low three bits stay free; tags from 0x80 up are negative
    /// as sbyte, hence unchecked.
    /// </summary>
    const sbyte MKBYTE       = (sbyte)0x08;
    const sbyte MKSHORT      = (sbyte)0x10;
    const sbyte MKINTEGER    = (sbyte)0x18;
    const sbyte MKLONG       = (sbyte)0x20;
    const sbyte MKFLOAT      = (sbyte)0x28;
    const sbyte MKDOUBLE     = (sbyte)0x30;
    const sbyte MKBOOLEANT   = (sbyte)0x38;
    const sbyte MKBOOLEANF   = (sbyte)0x40;
    const sbyte MKSTRING     = (sbyte)0x48;
    const sbyte MKCHAR       = (sbyte)0x50;

// Constantes de codage des objets predefinis Java
    const sbyte MKARRAY      = unchecked((sbyte)0x58);
    const sbyte MKVECTOR     = unchecked((sbyte)0x60);
    const sbyte MKHASHTABLE  = unchecked((sbyte)0x68);
    const sbyte MKDATE       = unchecked((sbyte)0x70);

// Constantes de codage d'objets composites utilisateurs
    const sbyte MKOBJECT     = unchecked((sbyte)0x78);
    /// <summary>
    /// Refers back to an object already written, so shared objects are written once.
    /// </summary>
    const sbyte MKREFERENCE  = unchecked((sbyte)0x80);
    const sbyte MKCLASS      = unchecked((sbyte)0x88);
    /// <summary>
    /// Marks data handled by an IStreamExtension.
    /// </summary>
    const sbyte MKEXTENSION  = unchecked((sbyte)0x90);

// Constantes de codage des tableaux de primitifs java
    const sbyte MKARRBOOL    = unchecked((sbyte)0x98);
    /// <summary>
    /// Tags for arrays of primitive types, one per element type.
    /// </summary>
    const sbyte MKARRBYTE    = unchecked((sbyte)0xA0);
    const sbyte MKARRSHORT   = unchecked((sbyte)0xA8);
    const sbyte MKARRINT     = unchecked((sbyte)0xB0);
    const sbyte MKARRLONG    = unchecked((sbyte)0xB8);
    const sbyte MKARRFLOAT   = unchecked((sbyte)0xC0);
    const sbyte MKARRDOUBLE  = unchecked((sbyte)0xC8);
    const sbyte MKARRCHAR    = unchecked((sbyte)0xD0);
}
}
