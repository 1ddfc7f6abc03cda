/*
 * Declares an ordering contract that compares two untyped objects and returns an int.
 */
using System;

namespace com.quavanex.catjsystem
{

//Interface
public interface CATIComparator
{
    int compare(Object o1, Object o2);
}
}
