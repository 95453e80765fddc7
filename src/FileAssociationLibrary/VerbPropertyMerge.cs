/*
 * Merges one property across a chain of verbs, starting at the given verb and following
 * LesserPrecedenceVerb links, and the type of the selected value decides the rule. Null values are
 * skipped. Strings and unlisted types are overwritten by later verbs, while drop-target, DDE and
 * delegate-execute values keep the earliest usable one.
 */
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace FileAssociationLibrary
{
    public static class VerbPropertyMerge
    {
        public static TResult HorizontalMerge<TResult>(this Verb source, Func<Verb, TResult> selector)
        {
            // Stays at the default when no verb yields a usable value, including when source is
            // null.
            var result = default(TResult);

            for (Verb verb = source; verb != null; verb = verb.LesserPrecedenceVerb)
            {
                var propertyValue = selector(verb);

                if (propertyValue != null)
                {
                    if (propertyValue is string)
                    {
                        // Empty strings are ignored, so a later empty value cannot erase an
                        // earlier non-empty one, and the last non-empty string in the chain wins.
                        if (propertyValue as string != string.Empty)
                        {
                            result = propertyValue;
                        }
                    }
                    else if (propertyValue is DropTargetInfo)
                    {
                        // Keeps the first DropTargetInfo whose CLSID is set.
                        if (((DropTargetInfo)(object)propertyValue).CLSID != null && result == null)
                        {
                            result = propertyValue;
                        }
                    }
                    else if (propertyValue is DDEInfo)
                    {
                        if (result == null)
                        {
                            result = propertyValue;
                        }
                        else
                        {
                            // Fills the null fields of the first DDEInfo found from later verbs by
                            // assigning them on that same instance. For example, Application "x"
                            // from the first verb and Message "m" from the next verb give a result
                            // holding both.
                            if (((DDEInfo)(object)result).Message == null)
                            {
                                ((DDEInfo)(object)result).Message = ((DDEInfo)(object)propertyValue).Message;
                            }

                            if (((DDEInfo)(object)result).Application == null)
                            {
                                ((DDEInfo)(object)result).Application = ((DDEInfo)(object)propertyValue).Application;
                            }

                            if (((DDEInfo)(object)result).Topic == null)
                            {
                                ((DDEInfo)(object)result).Topic = ((DDEInfo)(object)propertyValue).Topic;
                            }
                        }



                    }
                    else if (propertyValue is DelegateExecuteInfo)
                    {
                        if (result == null)
                        {
                            result = propertyValue;
                        }
                    }
                    else
                    {
                        // Any other type takes the value from the last verb that supplies one.
                        result = propertyValue;
                    }
                }

            }

            return result;
        }
    }
}
