using System;
using com.ms.vjsharp;
using com.ms.vjsharp.lang;

using com.quavanex.catjsystem.catjsyxmlapp;

namespace com.quavanex.catjsystem {
// $PackageUnique
// $CATPackageVersion = $5.11.0

public class CATXMLNode : CATXmlDefaultNode {

  public static CATXmlApplication   _xmlapp;

  /// <summary>
  /// The application reading and writing node trees: any tag becomes a CATXMLNode.
  /// </summary>
  static CATXMLNode()
  {
    _xmlapp = new CATXmlApplication("CATXMLNode");
    _xmlapp.allowAnyElement(java.lang.Class.FromType(typeof(CATXMLNode)));
  }

  public CATXMLNode(ICATXml parent) : base(parent)
  {
  }

  /// <summary>
  /// Method to initialize tag string
  /// </summary>
  /// <param name="iTag">string containing tag name</param>
  public CATXMLNode(String/*!java.lang.String!*/ iTag) : base(iTag) 
  { }

  /// <summary>
  /// Adds the provided node under this node
  /// </summary>
  /// <param name="iNode">the node</param>
  public virtual void addNode(CATXMLNode iNode) {
    // Null nodes are ignored, unlike addNodeAtBegin, which passes its argument on unchecked.
    if (iNode == null)
      return;
    addChild(iNode);   
  }

  /// <summary>
  /// Removes the provided node from this node's children
  /// </summary>
  /// <param name="iNode">the node</param>
  public virtual void removeNode(CATXMLNode iNode) {
    if (iNode == null)
      return;
    removeChild(iNode);
  }



  /// <include-doc type='method' name='createNode' />
  public static /*synchronized*/ CATXMLNode createNode(java.io.Reader/*!java.io.Reader!*/ rdr) 
  {
    // Parsing goes through the shared static _xmlapp; the result is cast to CATXMLNode.
    return (CATXMLNode)_xmlapp.readXmlStream(rdr);
  }

  /// <summary>
  /// Reads a definition file into a node tree; null when there is no file or it cannot be
  /// read or parsed.
  /// </summary>
  public static CATXMLNode createNode(java.io.File iFile)
  {
    if (iFile == null)
      return null;
    try {
      return (CATXMLNode)_xmlapp.readXml(iFile);
    }
    catch (System.Exception) {
      return null;
    }
  }

  /// <summary>
  /// Gets the attribute value as a String, return default value if attribute does 
  /// not exist
  /// </summary>
  public virtual string/*!java.lang.String!*/ getAttr(String/*!java.lang.String!*/ iName, 
      String/*!java.lang.String!*/ iDefault) {
    String/*!java.lang.String!*/ value = getAttributeValue(iName);
    // Returns iDefault only when the attribute is absent; an empty value is returned as is.
    return (value == null) ? iDefault : value;
  }

  /// <summary>
  /// Sets the specified attribute to a int value
  /// </summary>
  /// <param name="iName">Name of the attribute</param>
  /// <param name="iValue">value</param>
  public virtual void setAttr(string/*!java.lang.String!*/ iName, int iValue)
  {
    setAttributeValue(iName, StringImpl.valueOf(iValue));
  }

  /// <summary>
  /// Sets the specified attribute to a String value
  /// </summary>
  /// <param name="iName">name of the attribute</param>
  /// <param name="iValue">String value</param>
  public virtual void setAttr(String/*!java.lang.String!*/ iName, String/*!java.lang.String!*/ iValue) {
    // A null value leaves any existing attribute unchanged rather than clearing it.
    if (iValue == null)
      return;
    setAttributeValue(iName, iValue);
  }
  
  /// <summary>
  /// Checks if the called node has the specified attribute and if it has the 
  // specified value for it.
  /// </summary>
  /// <param name="iName">Name of the attribute</param>
  /// <param name="iValue">Value to be checked
  /// <returns>if the node has the specified attribute and the corresponding
  /// value as true  
  /// otherwise returns false.</returns>
  public virtual bool attrIs(string/*!java.lang.String!*/ iName, string/*!java.lang.String!*/ iValue) {
    String/*!java.lang.String!*/ aValue = getAttributeValue(iName);
    // A missing attribute matches only a null expected value.
    if (aValue == null) {
      if (iValue == null)
        return true;
      return false;
    }
    return aValue.Equals(iValue);
  }

  /// <summary>
  /// Gets the "first" String content in the node. The semantic is to get the
  /// first string content as if there were several (but there are no others
  /// nodes)
  /// </summary>
  /// <returns>the first content of this node or null if it has no content
  public virtual string/*!java.lang.String!*/ getFirstContent()
  {
    return getContent();
  }

  /// <summary>
  /// Sets the "first" String content of the node.
  /// </summary>
  /// <param name="iFirstContent">the new first content of the node
  public virtual void setFirstContent(String/*!java.lang.String!*/ iFirstContent)
  {
    setContent(iFirstContent);
  }
  
  /// <summary>
  /// Check if the called node has the specified tag
  /// </summary>
  /// <param name="iString">tag name to be checked
  /// <returns>value as true if the node has the specified tag,  
  /// otherwise returns false.<returns>
  public virtual bool tagIs(String/*!java.lang.String!*/ iString)
  {
    String/*!java.lang.String!*/ value = getTag();
    // A missing tag matches only a null expected tag.
    if (value == null) {
      if (iString == null)
        return true;
      return false;
    }
    return value.Equals(iString);
  }


  /// <summary>
  /// Add a node as the new begin child of this node.
  /// </summary>
  /// <param name="iNode">the node to add
  public virtual void addNodeAtBegin(CATXMLNode iNode)
  {
    addChildAtBegin(iNode);
  }

  /// <summary>
  /// Streams the node
  /// </summary>
  /// <param name="iFile">the stream
  /// <param name="iIndent">string produced at the beginning of each line
  /// <exception cref="java.io.IOException">
  /// </exception>
  public virtual void streamNode(java.io.Writer/*!java.io.Writer!*/  iFile, 
    string/*!java.lang.String!*/ iIndent)
    //throws java.io.IOException
  {
    _xmlapp.writeXml(this, iFile, iIndent);
  }

  /// <summary>
  /// Debug rendering: attribute values are not escaped and children are indented with "| " per
  /// level; with recursive false, children are never shown.
  /// </summary>
  public virtual string/*!java.lang.String!*/ toString(bool recursive, String/*!java.lang.String!*/ margin)
  {
    java.lang.StringBuffer result = new java.lang.StringBuffer();
    result.append(margin+"<"+getTag());
    for (java.util.Enumeration anames = getAttributeNames(); anames.hasMoreElements();)
    {
      String name = anames.nextElement().ToString();
      result.append(" "+name+"=\"" + getAttr(name, null)+"\"");
    }
    if (recursive)
    {
      bool content = false;
      java.util.Enumeration children = getChildren();
      while (children.hasMoreElements())
      {
        if (!content)
        {
          content = true;
          result.append(">");
        }
        // Every child is cast to CATXMLNode, so a child of another type throws here.
        result.append("\n" + ((CATXMLNode)children.nextElement()).toString(true, margin+"| "));
      }
      if (content)
        result.append("\n"+margin+ "</" + getTag() + ">");
      else
        result.append("/>"); 
    }
    else
      result.append("/>");
    return result.ToString();
  }

}
}
