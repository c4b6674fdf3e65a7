using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// General purpose annotation collection and associated methods.
    /// </summary>
    /// <remarks>
    /// This section includes general notes about the use of annotations.
    /// For a general introduction to annotations, please see Intent UA 4.0.x Customization-Annotations.
    /// For more information on standard annotations, please see Intent UA 4.0.x Customization-Standard_annotations.
    /// For information on when an annotation change actually goes into effect, please see Intent UA 4.0.x
    /// Customization-Keeping_Libraries_Current.
    /// Related to these is the following notification message behavior -
    ///     When a function annotation is changed, the <see cref="ChangeNotification.Annotation"/> change notification
    ///     message is fired immediately (also <see cref="ChangeNotification.Object"/> and
    ///     <see cref="ChangeNotification.CollectionMembership"/>). The new value for the annotation can be used immediately.
    ///     However the actual value of changed annotations that affect this function doesn't change until a
    ///     rescan of the libraries.
    /// 
    /// The annotation functions are built-in DFK calls. They implement a mechanism that allows library and
    /// design developers to attach useful information to Intent functions and rules. Intent interprets
    /// some of these annotations, but the majority of these annotations are intended for application\
    /// developers. For a complete list of standard annotations, see Intent UA 4.0.x Customization-Standard_annotations.
    /// 
    /// <strong>Special Notes for Annotations</strong>
    /// <list type="bullet">
    ///     <item>
    ///         Annotations on designs are always persistent. This means (among other things) that they're always returned
    ///         as they are last saved, not as they are currently modified. Therefore you need to save the design after adding
    ///         a design annotation to make sure it becomes part of the design.
    ///     </item>
    ///         Annotations on rules are always persistent,
    ///     <item>
    ///         This means (among other things) that they're always returned as they are last saved, not as they are currently
    ///         modified. Therefore you need to save the design after adding a rule annotation to make sure it becomes part of the design.
    ///         To make this possibly less confusing, the following functions are available in this interface for dealing with
    ///         annotations on objects: AnnotationRule(), AnnotationValueRule(), AddAnnotationRule(), and SetAnnotationRule().
    ///         Besides the name of the design and the object index, they work like their non-rule counterparts.
    ///     </item>
    ///     <item>
    ///         Annotations set on library functions or libraries always persist, this cannot be turned off.
    ///         They are written and read from permanent storage by the library, not by Intent.
    ///         Therefore Intent doesn't have to read (or even know about) all the annotations in all the libraries.
    ///         This can be a substantial performance advantage over MachSpec, but it means that Intent can't
    ///         do anything smart with the values before writing them.
    ///     </item>
    ///     <item>
    ///         Annotations on rules are private for Intent. This means that they're a block of memory saved in the design.
    ///         This allows Intent to do three great things: 
    ///         <list type="number">
    ///             <item>Make finding rules by annotation type much faster if you restrict your search to a design</item>
    ///             <item>Intent can do smart things with special annotations.</item>
    ///             <item>Intent can use annotations on the vast majority of rules without hoardes of library calls.</item>
    ///         </list>
    ///     </item>
    /// </list>
    /// </remarks>
    public class Annotations : IEnumerable<Annotation>
    {
        /// <summary>
        /// Entries are kept in insertion order; lookups by name ignore case, and the public Add
        /// keeps names unique.
        /// </summary>
        private List<Annotation> _annotations;

        /// <summary>
        /// This is the base class for Annotations. It can't be instantiated by the user because it doesn't have a
        /// complete implementation. Use ObjectAnnotations or the AnnotationRule type instead.
        /// </summary>
        internal Annotations()
        {
            _annotations = new List<Annotation>();
        }

        /// <summary>
        /// Loads the collection from a list of kernel annotation pairs.
        /// </summary>
        /// <param name="annotations">The annotations pairs from the kernel.</param>
        protected void Load(NameValueCollection annotations)
        {
            // Keys that are already present have their content replaced and are not duplicated.
            // New ones are added without the kernel update, because they came from the kernel in
            // the first place.
            Annotation ann;

            //Go through the items in the collection being opened.
            foreach (string key in annotations.AllKeys)                     //For each key in the collection given
            {
                ann = this[key];
                if (ann != null)                                            //If the key is in the collection...
                    ann.Content = annotations[key];                        //...update the content, in case it has changed.
                else
                {                                                           //...otherwise...
                    ann = CreateAnnotation(key, annotations[key]);               //...create a new Annotation object.
                    Add(ann, false);                                        //Add the annotation to the collection.
                }
            }
        }

        /// <summary>
        /// Creates a derived annotation object of the appropriate type. Used internally for annotation
        /// collections.
        /// </summary>
        /// <param name="name">The name of the annotation to create.</param>
        /// <param name="content">The content of the annotation to create.</param>
        /// <returns>An Annotation reference.</returns>
        protected virtual Annotation CreateAnnotation(string name, string content)
        {
            // The base class has no annotation type to create, so any Add or Load that needs a new
            // entry must run on a subclass that overrides this.
            throw new InvalidOperationException(Resources.CreateAnnotationCalledOnBaseClass);
        }

        /// <summary>
        /// Adds a text description as an annotation to the object.
        /// </summary>
        /// <param name="name">The name of the annotation.</param>
        /// <param name="description">A text characterizing the object and its use.</param>
        /// <returns>The newly created annotation object.</returns>
        public Annotation Add(string name, string description)
        {
            // if it already exists we reset it
            Annotation a = this[name];
            // An existing name, matched without case, is updated in place and raises the modified
            // notification; otherwise a new entry is created and the added notification is raised.
            if (a != null)
            {
                a.Content = description;
                OnAnnotationModified(a);
            }
            else
            {
                a = CreateAnnotation(name, description);
                Add(a, true);
            }

            return a;
        }

        private void Add(Annotation ann, bool updateKernel)
        {
            _annotations.Add(ann);

            // Only entries created through the public Add raise OnAnnotationAdded; Load passes
            // false so that kernel data is not written back.
            if (updateKernel)
                OnAnnotationAdded(ann);
        }

        //These are virtual so they can be overridden
        /// <summary>
        /// Notifies derived classes that an annotation has been added.
        /// </summary>
        /// <param name="ann">The annotation that's been added.</param>
        protected virtual void OnAnnotationAdded(Annotation ann)
        {
        }

        /// <summary>
        /// Notifies derived classes that an annotation has been modified.
        /// </summary>
        /// <param name="ann">The annotation that's been modified.</param>
        protected virtual void OnAnnotationModified(Annotation ann)
        {
        }

        /// <summary>
        /// Access to the annotation based on index.
        /// </summary>
        public Annotation this[int index]
        {
            get
            {
                return _annotations[index];
            }
        }

        /// <summary>
        /// This indexer returns the annotation with the given name, or null if there's no match.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>The annotation object, and null if no match was made.</returns>
        public Annotation this[string name]
        {
            get
            {
                return Find(name);
            }
        }

        /// <summary>
        /// Returns a specific annotation, or null if it's not there.
        /// </summary>
        /// <param name="name">The name of the annotation.</param>
        /// <returns>An Annotation reference, or null if it couldn't be found.</returns>
        public Annotation Find(string name)
        {
            // A null name throws here, because Equals is called on the name itself.
            return _annotations.Find(delegate(Annotation ann) { return name.Equals(ann.Name, StringComparison.OrdinalIgnoreCase); });
        }

        internal delegate bool TryParseHandler<T>(string value, out T result);

        internal T GetValue<T>(string name, T defaultValue, TryParseHandler<T> tryParse)
        {
            Annotation annotation = Find(name);
            
            T val;
            // A missing annotation and content that fails to parse both give the default value.
            return (annotation != null && tryParse(annotation.Content, out val)) ? val : defaultValue;
        }

        /// <summary>
        /// Returns the boolean value of the annotation with the given name. If the annotation does not exist, or cannot be
        /// parsed into a boolean value then the defaultValue is returned.
        /// </summary>
        /// <param name="name">The name of the annotation.</param>
        /// <param name="defaultValue">The default value to return if the annotation does not exist, or cannot be parsed.</param>
        /// <returns>The boolean content of the annotation or the default value.</returns>
        public bool GetValue(string name, bool defaultValue)
        {
            // For example, the content "TRUE" gives true, and "yes" gives the default.
            return GetValue(name, defaultValue, Boolean.TryParse);
        }

        /// <summary>
        /// Returns the string value of the annotation with the given name. If the annotation does not exist then the
        /// defaultValue is returned. If the JustOriginal parameter is true then the OriginalContent is returned.
        /// Otherwise the LocalizedContent is returned. If JustOriginal or Localized have not been used they will
        /// both return the same value, which is the content specified when the annotation was created.
        /// </summary>
        /// <param name="name">The name of the annotation.</param>
        /// <param name="useLocalizedContent">Whether the localized content should be returned.</param>
        /// <param name="defaultValue">The default value to return message if the annotation does not exist.</param>
        /// <returns>The string content of the annotation or the default value.</returns>
        public string GetValue(string name, bool useLocalizedContent, string defaultValue)
        {
            Annotation a = Find(name);
            if (a != null)
            {
                // An annotation that exists is always returned, even when its content is null; the
                // default is used only when no annotation matches.
                if (useLocalizedContent)
                    return a.LocalizedContent;
                else
                    return a.Content;
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns the number of annotations in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return _annotations.Count;
            }
        }

        internal virtual void Remove(Annotation ann)
        {
            // This removes the entry from the list only; subclasses that override it are the ones
            // that reach the kernel.
            _annotations.Remove(ann);
        }

        /// <summary>
        /// Returns a string with the names of the annotations currently stored in the object.
        /// </summary>
        /// <returns>A concatenation of annotation names.</returns>
        public override string ToString()
        {
            return ToStringHelper.ToString(_annotations);
        }

        #region IEnumerable<Annotation> Members

        /// <summary>
        /// Used internally.
        /// </summary>
        /// <returns>An enumerator.</returns>
        public IEnumerator<Annotation> GetEnumerator()
        {
            return _annotations.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _annotations.GetEnumerator();
        }

        #endregion
    }
}
