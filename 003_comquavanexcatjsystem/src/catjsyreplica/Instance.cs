/*
 * Holds one object's attribute values as an array indexed like its class definition's attribute
 * list. Each slot has three states: null means undefined, the replica's _nullInstance marker means
 * explicitly cleared, and anything else is a value. setClassDef must run before any slot is read
 * or written, and InstanceSet.add calls it for you. Instances that belong together share one
 * _relatedInstances array that lists every member, including itself. The slots are used to stream
 * the object, write it as XML elements, compare it structurally while guarding against cycles, and
 * deep-copy composed relationships.
 */
namespace com.quavanex.catjsystem.catjsyreplica {
    using System;

    [com.ms.vjsharp.cor.JavaInterfaces("2;com/quavanex/catjsystem/binarystream/Streamable;com/quavanex/catjsystem/catjsyreplica/IInstance;")]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public partial class Instance : com.quavanex.catjsystem.binarystream.Streamable , IInstance {
        /// <summary>
        /// Gives the attribute list that decides the length of _items and the meaning of each
        /// index.
        /// </summary>
        private ClassDef _classDef;
        /// <summary>
        /// Slot i matches attribute i of _classDef, so incrementSize and removeAt must stay in step
        /// with changes to that list.
        /// </summary>
        private object[] _items;
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public Instance[] _relatedInstances;
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public Instance () {
        }
        /// <summary>
        /// Joins this new instance to iRefInstance's group. If iRefInstance has no group, the pair
        /// becomes [iRefInstance, this]. Otherwise a new array one entry longer is built and every
        /// member is repointed to it, so all members keep sharing one array. For example, a group
        /// [A, B] joined by C becomes [A, B, C] on A, B and C.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public Instance (Instance iRefInstance) {
            Instance[] instances = null;
            if (iRefInstance._relatedInstances == null) {
                instances = new Instance[2];
                instances[0] = iRefInstance;
                instances[1] = this;
                iRefInstance._relatedInstances = instances;
                _relatedInstances = instances;
            } else {
                int size = iRefInstance._relatedInstances.Length + 1;
                instances = new Instance[size];
                // The new array is one longer than the old group, so Length - 1 copies exactly the
                // old members and leaves the last cell for this.
                java.lang.System.arraycopy(iRefInstance._relatedInstances, 0, instances, 0, instances.Length - 1);
                instances[instances.Length - 1] = this;
                int index = 0;
                // The loop repoints every member, this included; a member left on the old array
                // would no longer see the newcomer.
                while (index < instances.Length) {
                    instances[index]._relatedInstances = instances;
                    index++;
                }
            }
        }
        /// <summary>
        /// Binds the class definition and allocates one slot per attribute, with every slot null
        /// (undefined). Any values held before the call are discarded, so call it before setting
        /// values.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void setClassDef (ClassDef iClassDef) {
            _classDef = iClassDef;
            int count = _classDef.getAttributes().getCount();
            if (count < 0) throw new java.lang.NegativeArraySizeException();
            _items = new object[count];
        }
        public virtual ClassDef getClassDef () {
            return _classDef;
        }
        /// <summary>
        /// Appends one null slot at the end and keeps the existing values at their indices, to
        /// match an attribute added at the end of the class definition.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void incrementSize () {
            object[] oldItems = _items;
            _items = new object[oldItems.Length + 1];
            java.lang.System.arraycopy(oldItems, 0, _items, 0, oldItems.Length);
        }
        /// <summary>
        /// Drops slot iIndex and shifts later slots down one. For example, with length 4 and iIndex
        /// 1, old[0] is copied first, then tailLength = 4 - 1 - 1 = 2 slots old[2..3] move to
        /// new[1..2]. Calling it on an empty array throws NegativeArraySizeException.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void removeAt (int iIndex) {
            object[] oldItems = _items;
            int tailLength;
            int newLength = oldItems.Length - 1;
            if (newLength < 0) throw new java.lang.NegativeArraySizeException();
            _items = new object[newLength];
            if (iIndex > 0) java.lang.System.arraycopy(oldItems, 0, _items, 0, iIndex);
            // When iIndex is the last slot, tailLength is 0 and nothing more is copied.
            if ((tailLength = oldItems.Length - iIndex - 1) > 0) java.lang.System.arraycopy(oldItems, iIndex + 1, _items, iIndex, tailLength);
        }
        /// <summary>
        /// Marks the slot as cleared by storing the replica's marker object. This is different from
        /// undefined, and marshall writes it as an xsi:nil element.
        /// </summary>
        public virtual void clearValue (int iIndex) {
            _items[iIndex] = _classDef.getReplica()._nullInstance;
        }
        /// <summary>
        /// Both cleared and undefined slots read back as null, so use isDefined and isCleared to
        /// tell them apart.
        /// </summary>
        public virtual object getValue (int iIndex) {
            object value = _items[iIndex];
            if (value == _classDef.getReplica()._nullInstance) value = null;
            return value;
        }
        /// <summary>
        /// A cleared slot also counts as defined, because it holds the marker and not null.
        /// </summary>
        public virtual bool isDefined (int iIndex) {
            return _items[iIndex] != null;
        }
        public virtual bool isCleared (int iIndex) {
            return _items[iIndex] == _classDef.getReplica()._nullInstance;
        }
        /// <summary>
        /// The AttributeDef overloads find the slot with indexOf. If the attribute is not in the
        /// list, or setClassDef has not run yet, they do nothing and return null or false instead
        /// of throwing.
        /// </summary>
        public virtual void clearValue (AttributeDef iAttributeDef) {
            int i = _classDef.getAttributes().indexOf(iAttributeDef);
            if (_items != null && i >= 0) _items[i] = _classDef.getReplica()._nullInstance;
        }
        public virtual object getValue (AttributeDef iAttributeDef) {
            object value = null;
            int i = _classDef.getAttributes().indexOf(iAttributeDef);
            if (_items != null && i >= 0) {
                value = _items[i];
                if (value == _classDef.getReplica()._nullInstance) value = null;
            }
            return value;
        }
        public virtual bool isDefined (AttributeDef iAttributeDef) {
            int i = _classDef.getAttributes().indexOf(iAttributeDef);
            if (_items != null && i >= 0) return _items[i] != null;
            return false;
        }
        public virtual bool isCleared (AttributeDef iAttributeDef) {
            int i = _classDef.getAttributes().indexOf(iAttributeDef);
            if (_items != null && i >= 0) return _items[i] == _classDef.getReplica()._nullInstance;
            return false;
        }
        /// <summary>
        /// Resolves the attribute at the index and then validates through the three-argument
        /// overload; an index with no attribute throws IllegalArgumentException.
        /// </summary>
        public virtual void setValue (int iIndex, object iValue) {
            AttributeDef attributedef = _classDef.getAttributes().getItem(iIndex);
            if (attributedef == null) throw new java.lang.IllegalArgumentException();
            setValue(iIndex, attributedef, iValue);
        }
        /// <summary>
        /// Stores the value raw, with no type, length or composition handling, so the caller must
        /// supply a value already in the slot's form.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void setValueFromParser (int iIndex, object iValue) {
            _items[iIndex] = iValue;
        }
        /// <summary>
        /// An attribute that is not in this class's list gives index -1 and is rejected.
        /// </summary>
        public virtual void setValue (AttributeDef iAttributeDef, object iValue) {
            int i = _classDef.getAttributes().indexOf(iAttributeDef);
            if (i == -1) throw new java.lang.IllegalArgumentException();
            setValue(i, iAttributeDef, iValue);
        }
        /// <summary>
        /// Checks the value against the attribute's type and length before storing it. A null value
        /// is rejected; clearValue is the way to clear a slot.
        /// </summary>
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void setValue (int iIndex, AttributeDef iAttributeDef, object iValue) {
            if (iValue == null) throw new java.lang.IllegalArgumentException();
            AttributeType attributetype = iAttributeDef.getAttributeType();
            bool multiValuated = iAttributeDef.isMultiValuated();
            if (!attributetype.isValidObject(multiValuated, iValue)) throw new java.lang.IllegalArgumentException();
            int i = iAttributeDef.getLength();
            // A length of -1 means the attribute has no length constraint, so the check is
            // skipped.
            if (i != -1 && !attributetype.isLengthConstraintVerified(multiValuated, i, iValue)) throw new java.lang.IllegalArgumentException();
            // For composition relationships the instance stores clones, so it owns its own copies
            // and later changes to the passed instances do not reach it. In the multi-valued case
            // the clones overwrite the cells of the caller's array, and that same array is stored.
            if (attributetype == AttributeType.Relationship && iAttributeDef.isCompositionMode()) {
                if (multiValuated) {
                    Instance[] instances = (Instance[])iValue;
                    int index = 0;
                    while (index < instances.Length) {
                        instances[index] = instances[index].cloneInstance();
                        index++;
                    }
                    _items[iIndex] = instances;
                } else {
                    Instance instance = (Instance)iValue;
                    instance = instance.cloneInstance();
                    _items[iIndex] = instance;
                }
            } else _items[iIndex] = iValue;
        }
        /// <summary>
        /// Returns the other members of this instance's group, without this, as a new array. An
        /// instance in no group gets an empty array.
        /// </summary>
        public virtual Instance[] getRelatedInstances () {
            if (_relatedInstances == null) {
                return new Instance[0];
            }
            // The result has Length - 1 cells because this appears once in the shared array and is
            // skipped.
            int count = _relatedInstances.Length - 1;
            if (count < 0) throw new java.lang.NegativeArraySizeException();
            Instance[] instances = new Instance[count];
            int next = 0;
            int index = 0;
            while (index < _relatedInstances.Length) {
                if (_relatedInstances[index] != this) instances[next++] = _relatedInstances[index];
                index++;
            }
            return instances;
        }
        /// <summary>
        /// Writes the class definition, the slot count, each slot (the cleared marker included),
        /// and then the group array, in that order; readObject reads the same sequence.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void writeObject (com.quavanex.catjsystem.binarystream.ObjectOutputStream oStream) {
            oStream.writeObject(_classDef);
            oStream.writeInt(_items.Length);
            for (int i = 0; i < _items.Length; i++) oStream.writeObject(_items[i]);
            oStream.writeObject(_relatedInstances);
        }
        /// <summary>
        /// A negative count read from the stream throws before the array is allocated.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        public virtual void readObject (com.quavanex.catjsystem.binarystream.ObjectInputStream iStream) {
            _classDef = (ClassDef)iStream.readObject();
            int i = iStream.readInt();
            if (i < 0) throw new java.lang.NegativeArraySizeException();
            _items = new object[i];
            i = 0;
            while (i < _items.Length) {
                _items[i] = iStream.readObject();
                i++;
            }
            _relatedInstances = (Instance[])iStream.readObject();
        }
        /// <summary>
        /// Builds text such as Instance123[name=abc, tags=(x, y)] from the identity hash and the
        /// defined slots only. Cleared slots print cleared, and multi-valued slots are shown in
        /// parentheses.
        /// </summary>
        public override System.String ToString () {
            java.lang.StringBuffer stringbuffer = new java.lang.StringBuffer();
            stringbuffer.append("Instance").append(java.lang.System.identityHashCode(this)).append('[');
            AttributeDefList attributedeflist = _classDef.getAttributes();
            bool separatorNeeded = false;
            int i = 0;
            while (i < attributedeflist.getCount()) {
                if (isDefined(i)) {
                    if (separatorNeeded) stringbuffer.append(", ");
                    separatorNeeded = true;
                    AttributeDef attributedef = attributedeflist.getItem(i);
                    stringbuffer.append(attributedef.getName());
                    stringbuffer.append('=');
                    if (isCleared(i)) stringbuffer.append("cleared");
                    else if (attributedef.getAttributeType() == AttributeType.Relationship) {
                        Instance[] instances;
                        if (attributedef.isMultiValuated()) {
                            instances = (Instance[])getValue(i);
                            stringbuffer.append('(');
                        } else {
                            instances = new Instance[1];
                            instances[0] = (Instance)getValue(i);
                        }
                        int k = 0;
                        while (k < instances.Length) {
                            if (k != 0) stringbuffer.append(", ");
                            // Composed instances are expanded recursively, while referenced ones
                            // print only their identity hash, which keeps reference cycles from
                            // recursing without end.
                            if (attributedef.isCompositionMode()) stringbuffer.append(instances[k].ToString());
                            else stringbuffer.append("Instance").append(java.lang.System.identityHashCode(instances[k]));
                            k++;
                        }
                        if (attributedef.isMultiValuated()) stringbuffer.append(')');
                    } else if (attributedef.getAttributeType() == AttributeType.String) {
                        string[] strings;
                        if (attributedef.isMultiValuated()) {
                            strings = (string[])getValue(i);
                            stringbuffer.append('(');
                        } else {
                            strings = new string[1];
                            strings[0] = (string)getValue(i);
                        }
                        int k = 0;
                        while (k < strings.Length) {
                            if (k != 0) stringbuffer.append(", ");
                            stringbuffer.append(strings[k]);
                            k++;
                        }
                        if (attributedef.isMultiValuated()) stringbuffer.append(')');
                    } else {
                        string[] strings;
                        if (attributedef.isMultiValuated()) {
                            strings = attributedef.getAttributeType().getStringsFromObject(getValue(i));
                            stringbuffer.append('(');
                        } else {
                            strings = new string[1];
                            strings[0] = attributedef.getAttributeType().getStringFromObject(getValue(i));
                        }
                        int k = 0;
                        while (k < strings.Length) {
                            if (k != 0) stringbuffer.append(", ");
                            stringbuffer.append(strings[k]);
                            k++;
                        }
                        if (attributedef.isMultiValuated()) stringbuffer.append(')');
                    }
                }
                i++;
            }
            stringbuffer.append(']');
            return stringbuffer.ToString();
        }
        /// <summary>
        /// Compares structurally and starts with an empty stack of instances already visited.
        /// </summary>
        public virtual bool isEqual (object anotherObject) {
            return isEqual(anotherObject, new java.util.Vector());
        }
        /// <summary>
        /// Compares slot by slot, by position. Two slots must agree on being defined and on being
        /// cleared, relationships are compared recursively, and other values are compared through
        /// their string form.
        /// </summary>
        private bool isEqual (object anotherObject, java.util.Vector iStack) {
            // An instance already on the stack is treated as equal, which stops cycles between
            // related instances. The stack is never popped, so an instance met again through
            // another path is also treated as equal.
            if (iStack.contains(this)) return true;
            iStack.addElement(this);
            if (anotherObject == null || !(anotherObject is Instance)) return false;
            Instance instance = (Instance)anotherObject;
            // If exactly one side has no slot array the instances differ; if both lack one they
            // are equal.
            if (_items == null && instance._items != null || _items != null && instance._items == null) return false;
            if (_items == null) return true;
            if (_items.Length != instance._items.Length) return false;
            AttributeDefList attributedeflist = _classDef.getAttributes();
            int i = 0;
            while (i < _items.Length) {
                if (isDefined(i) != instance.isDefined(i)) return false;
                if (isDefined(i))
                {
                    if (isCleared(i) != instance.isCleared(i)) return false;
                    if (!isCleared(i))
                    {
                        AttributeDef attributedef = attributedeflist.getItem(i);
                        AttributeType attributetype = attributedef.getAttributeType();
                        // Relationship values are compared recursively in both composition and
                        // reference mode, by structure and not by identity.
                        if (attributetype == AttributeType.Relationship) {
                            if (attributedef.isMultiValuated()) {
                                Instance[] instances = (Instance[])_items[i];
                                Instance[] otherInstances = (Instance[])instance._items[i];
                                if (instances.Length != otherInstances.Length) return false;
                                int k = 0;
                                while (k < instances.Length) {
                                    if (!instances[k].isEqual(otherInstances[k], iStack)) return false;
                                    k++;
                                }
                            } else {
                                Instance value = (Instance)_items[i];
                                Instance otherValue = (Instance)instance._items[i];
                                if (!value.isEqual(otherValue, iStack)) return false;
                            }
                        } else if (attributedef.isMultiValuated()) {
                            // Non-relationship values are turned into strings by the attribute
                            // type, so values whose string forms match count as equal.
                            string[] strings = attributetype.getStringsFromObject(_items[i]);
                            string[] otherStrings = attributetype.getStringsFromObject(instance._items[i]);
                            if (strings.Length != otherStrings.Length) return false;
                            int k = 0;
                            while (k < strings.Length) {
                                if (!strings[k].Equals(otherStrings[k])) return false;
                                k++;
                            }
                        } else if (!attributetype.getStringFromObject(_items[i]).Equals(attributetype.getStringFromObject(instance._items[i]))) return false;
                    }
                }
                i++;
            }
            return true;
        }
        /// <summary>
        /// Writes one XML element per defined slot, named by the attribute's encoded name, without
        /// an element for the instance itself; the caller writes that wrapper. Multi-valued slots
        /// produce one element per value.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        [com.ms.vjsharp.cor.JavaFlags(4)]
        public virtual void marshall (java.io.Writer iWriter) {
            AttributeDefList attributedeflist = _classDef.getAttributes();
            int i = 0;
            while (i < attributedeflist.getCount()) {
                if (_items[i] != null) {
                    AttributeDef attributedef = attributedeflist.getItem(i);
                    string tagName = attributedef.getXmlEncodedName();
                    // A cleared slot becomes a self-closing element with xsi:nil="true"; 60 and 62
                    // are the character codes of '<' and '>'.
                    if (_items[i] == _classDef.getReplica()._nullInstance) {
                        iWriter.write(60);
                        iWriter.write(tagName);
                        iWriter.write(" xsi:nil=\"true\"/>");
                    } else  {
                        string openTag = "<" + tagName + ">";
                        string closeTag = "</" + tagName + ">";
                        AttributeType attributetype = attributedef.getAttributeType();
                        if (attributetype == AttributeType.Relationship) {
                            // Referenced instances are written as 'i' followed by their id from
                            // the replica's _refInstances table, so every target must already have
                            // an entry there.
                            java.util.Hashtable hashtable = _classDef.getReplica().getClasses()._refInstances;
                            if (!attributedef.isCompositionMode()) {
                                if (attributedef.isMultiValuated()) {
                                    Instance[] instances = (Instance[])_items[i];
                                    int k = 0;
                                    while (k < instances.Length) {
                                        iWriter.write(openTag);
                                        iWriter.write('i');
                                        iWriter.write((string)hashtable.get(instances[k]));
                                        iWriter.write(closeTag);
                                        k++;
                                    }
                                } else {
                                    Instance instance = (Instance)_items[i];
                                    iWriter.write(openTag);
                                    iWriter.write('i');
                                    iWriter.write((string)hashtable.get(instance));
                                    iWriter.write(closeTag);
                                }
                            } else if (attributedef.isMultiValuated()) {
                                Instance[] instances = (Instance[])_items[i];
                                for (int k = 0; k < instances.Length; k++) {
                                    iWriter.write(openTag);
                                    instances[k].marshallComposition(iWriter);
                                    iWriter.write(closeTag);
                                }
                            } else {
                                Instance instance = (Instance)_items[i];
                                iWriter.write(openTag);
                                instance.marshallComposition(iWriter);
                                iWriter.write(closeTag);
                            }
                        } else if (attributedef.isMultiValuated()) {
                            string[] strings = attributetype.getStringsFromObject(_items[i]);
                            // Only string values are escaped with encodeValue; other types are
                            // written as their type's string form without escaping.
                            if (attributetype == AttributeType.String) {
                                for (int k = 0; k < strings.Length; k++) {
                                    // An empty string is written as a self-closing element, not as
                                    // an open and a close tag with nothing between them.
                                    if ((strings[k]).Length == 0) {
                                        iWriter.write(60);
                                        iWriter.write(tagName);
                                        iWriter.write("/>");
                                    } else {
                                        iWriter.write(openTag);
                                        iWriter.write(com.quavanex.catjsystem.catjsyxmlparser.Util.encodeValue(strings[k]));
                                        iWriter.write(closeTag);
                                    }
                                }
                            } else {
                                for (int k = 0; k < strings.Length; k++) {
                                    iWriter.write(openTag);
                                    iWriter.write(strings[k]);
                                    iWriter.write(closeTag);
                                }
                            }
                        } else {
                            string value = attributetype.getStringFromObject(_items[i]);
                            if (attributetype == AttributeType.String) {
                                if ((value).Length == 0) {
                                    iWriter.write(60);
                                    iWriter.write(tagName);
                                    iWriter.write("/>");
                                } else {
                                    iWriter.write(openTag);
                                    iWriter.write(com.quavanex.catjsystem.catjsyxmlparser.Util.encodeValue(value));
                                    iWriter.write(closeTag);
                                }
                            } else {
                                iWriter.write(openTag);
                                iWriter.write(value);
                                iWriter.write(closeTag);
                            }
                        }
                    }
                }
                i++;
            }
        }
        /// <summary>
        /// Writes the content of a composed value. An instance in no group is wrapped in its
        /// class's element. For a group, each member gets its own element, this first, carrying its
        /// id and a ref attribute listing the other members' ids. For example, calling it on B in
        /// group [A, B] with ids 3 and 7 gives &lt;B id="i7" ref="i3"&gt;…&lt;/B&gt;&lt;A id="i3"
        /// ref="i7"&gt;…&lt;/A&gt;.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/io/IOException;")]
        private void marshallComposition (java.io.Writer iWriter) {
            if (_relatedInstances == null) {
                string tagName = _classDef.getXmlEncodedName();
                iWriter.write(60);
                iWriter.write(tagName);
                iWriter.write(62);
                marshall(iWriter);
                iWriter.write("</");
                iWriter.write(tagName);
                iWriter.write(62);
            } else {
                java.util.Hashtable hashtable = _classDef.getReplica().getClasses()._refInstances;
                // The group is reordered so that this comes first, followed by the other members
                // in their group order.
                Instance[] instances = new Instance[_relatedInstances.Length];
                instances[0] = this;
                int next = 1;
                for (int k = 0; k < _relatedInstances.Length; k++) {
                    if (_relatedInstances[k] != this) instances[next++] = _relatedInstances[k];
                }
                for (int k = 0; k < instances.Length; k++) {
                    Instance instance = instances[k];
                    string instanceTag = instance._classDef.getXmlEncodedName();
                    string id = (string)hashtable.get(instance);
                    iWriter.write(60);
                    iWriter.write(instanceTag);
                    iWriter.write(" id=\"i");
                    iWriter.write(id);
                    iWriter.write("\" ref=\"");
                    bool separatorNeeded = false;
                    // The ref list names every member except the one being written, separated by
                    // single spaces.
                    for (int m = 0; m < instances.Length; m++) {
                        if (instances[m] != instance) {
                            if (separatorNeeded) iWriter.write(' ');
                            separatorNeeded = true;
                            iWriter.write('i');
                            iWriter.write((string)hashtable.get(instances[m]));
                        }
                    }
                    iWriter.write("\">");
                    instance.marshall(iWriter);
                    iWriter.write("</");
                    iWriter.write(instanceTag);
                    iWriter.write(62);
                }
            }
        }
        /// <summary>
        /// Returns a shallow copy made by base.MemberwiseClone, so the copy shares the _items and
        /// _relatedInstances arrays with this instance.
        /// </summary>
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        public virtual object MemberwiseClone () {
            com.ms.vjsharp.lang.ObjectImpl.clone(this);
            return base.MemberwiseClone();
        }
        /// <summary>
        /// Copies this instance together with its whole group. Every member is copied, and all the
        /// copies share one new array, so the group links are kept among the copies. The copy at
        /// this instance's position in the group is returned.
        /// </summary>
        private Instance cloneInstance () {
            Instance clone = null;
            Instance[] instances = _relatedInstances;
            if (instances == null) clone = cloneSingleInstance();
            else {
                Instance[] clones = new Instance[instances.Length];
                int selfIndex = -1;
                for (int k = 0; k < instances.Length; k++) {
                    if (instances[k] == this) selfIndex = k;
                    clones[k] = instances[k].cloneSingleInstance();
                    // Each copy is pointed at clones while that array is still being filled; by
                    // the end of the loop every cell is set.
                    clones[k]._relatedInstances = clones;
                }
                clone = clones[selfIndex];
            }
            return clone;
        }
        /// <summary>
        /// Makes one copy with a deep copy of the plain values and no group link. Plain values are
        /// copied by writing _items to an in-memory binary stream and reading it back. Cleared
        /// markers and relationship values are taken out of this instance's own array for that
        /// round trip and put back afterwards, so the stream never carries them.
        /// </summary>
        private Instance cloneSingleInstance () {
            Instance instance = new Instance();
            instance._classDef = _classDef;
            if (_items != null) {
                int count = _items.Length;
                object[] saved = new object[count];
                AttributeDefList attributedeflist = _classDef.getAttributes();
                NullInstance nullinstance = _classDef.getReplica()._nullInstance;
                int index = 0;
                while (index < count) {
                    // saved keeps each slot that was taken out; the slots left behind are null, so
                    // they go through the stream as undefined.
                    if (_items[index] != null) {
                        if (_items[index] == nullinstance) {
                            saved[index] = _items[index];
                            _items[index] = null;
                        } else {
                            AttributeDef attributedef = attributedeflist.getItem(index);
                            AttributeType attributetype = attributedef.getAttributeType();
                            if (attributetype == AttributeType.Relationship) {
                                saved[index] = _items[index];
                                _items[index] = null;
                            }
                        }
                    }
                    index++;
                }
                // An IOException here is only printed, and the copy's _items is then left as it
                // was.
                try {
                    java.io.ByteArrayOutputStream bytearrayoutputstream = new java.io.ByteArrayOutputStream();
                    com.quavanex.catjsystem.binarystream.ObjectOutputStream objectoutputstream = new com.quavanex.catjsystem.binarystream.ObjectOutputStream(bytearrayoutputstream, false);
                    objectoutputstream.writeObject(_items);
                    objectoutputstream.finish();
                    com.quavanex.catjsystem.binarystream.ObjectInputStream objectinputstream = new com.quavanex.catjsystem.binarystream.ObjectInputStream(new java.io.ByteArrayInputStream(bytearrayoutputstream.toByteArray()), false);
                    instance._items = (object[])objectinputstream.readObject();
                    objectinputstream.finish();
                } catch (java.io.IOException ioexception) {
                    ioexception.printStackTrace();
                }
                int restoreIndex = 0;
                while (restoreIndex < count) {
                    // The original slots are put back afterwards; composed relationships are
                    // copied deeply, referenced ones are shared, and cleared slots stay cleared in
                    // the copy.
                    if (saved[restoreIndex] != null) {
                        // This refills this instance's own slot first; the copy's slot is filled
                        // from it just after.
                        _items[restoreIndex] = saved[restoreIndex];
                        if (_items[restoreIndex] == nullinstance) instance._items[restoreIndex] = nullinstance;
                        else {
                            AttributeDef attributedef = attributedeflist.getItem(restoreIndex);
                            if (attributedef.isCompositionMode()) {
                                Instance[] instances;
                                if (attributedef.isMultiValuated()) instances = (Instance[])_items[restoreIndex];
                                else {
                                    instances = new Instance[1];
                                    instances[0] = (Instance)_items[restoreIndex];
                                }
                                Instance[] clones = new Instance[instances.Length];
                                for (int k = 0; k < instances.Length; k++) clones[k] = instances[k].cloneInstance();
                                if (attributedef.isMultiValuated()) instance._items[restoreIndex] = clones;
                                else instance._items[restoreIndex] = clones[0];
                            } else instance._items[restoreIndex] = _items[restoreIndex];
                        }
                    }
                    restoreIndex++;
                }
            }
            return instance;
        }
    }
}
