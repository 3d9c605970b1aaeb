/*
 * Builds a Windows Forms design surface, either as a blank root or from a .resx resource stream,
 * and writes it back out as .resx. PerformLoad either creates the requested root type directly or
 * calls ReadStream, which parses the stream with ResxControlsParser and passes the result to
 * ResxControlsFactory. The factory's instance requests are routed back through
 * OnNeedObjectInstance, so IComponent types are created by the designer host. After loading, the
 * loader listens to the host's component change service and sets its dirty flag; WriteStream
 * serializes the surface and clears the flag. PerformLoad must run before WriteStream or Dispose
 * can use host.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace LibRes
{
	public class BasicHostLoader : BasicDesignerLoader
	{
		/// <summary>
		/// True after any component change, add or remove since the last ReadStream or WriteStream;
		/// it starts false.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				return dirty;
			}
		}

		/// <summary>
		/// For a new document; PerformLoad accepts only Form, UserControl or Component here and
		/// throws for anything else. Modified is the base loader's flag and is separate from
		/// IsDirty, which stays false.
		/// </summary>
		public BasicHostLoader (Type rootComponentType) 
		{
			this.rootComponentType = rootComponentType;
			this.Modified = true;
		}

		// Constructor for Resources Designer
		public BasicHostLoader (ref Stream dataStream) 
		{
			if ( dataStream == null ) 
			{
				throw new ArgumentNullException( "dataStream" );
			}
			
			// The stream is only kept here and is read later in PerformLoad; rootComponentType
			// stays null because a non-null stream selects the stream path.
			this.dataStream = dataStream;
		}
		
		/// <summary>
		/// Called by the base loader during loading; host is taken from LoaderHost here and reused
		/// by WriteStream, Dispose and CreateObjectInstance. Errors are not gathered: EndLoad
		/// always reports success with an empty error list, and exceptions thrown here propagate.
		/// </summary>
		protected override void PerformLoad(IDesignerSerializationManager designerSerializationManager) 
		{
			this.host = LoaderHost;

			if ( host == null ) 
			{
				throw new ArgumentNullException( "BasicHostLoader.BeginLoad: Invalid designerLoaderHost." );
			}

			ICollection errorCollection = new ArrayList(); 
			bool loadSucceeded = true;
			string baseClassName;

			if ( dataStream == null ) 
			{
				// Types are compared with ==, so a subclass of Form does not match and ends in the
				// exception below.
				if ( rootComponentType == typeof(System.Windows.Forms.Form) ) 
				{
					// Create a new BlankForm
					host.CreateComponent(typeof(System.Windows.Forms.Form));
					baseClassName = "Form1";
				}
				else if ( rootComponentType == typeof(System.Windows.Forms.UserControl) ) 
				{
					// Create a new UserControl
					host.CreateComponent(typeof(System.Windows.Forms.UserControl));
					baseClassName = "UserControl1";
				}
				else if ( rootComponentType == typeof(System.ComponentModel.Component) ) 
				{
					// Create a new Component
					host.CreateComponent(typeof(System.ComponentModel.Component));
					baseClassName = "Component1";
				}
				else 
				{
					throw new System.Exception("Undefined Host Type: " + rootComponentType.ToString());
				}
			}
			else 
			{
				// Here the name is the runtime type name of the created root, e.g. "Form" for a
				// System.Windows.Forms.Form root, or null when the resx has no "$this" root.
				ReadStream(out baseClassName);
			}

			// now let's listen for component changes
			IComponentChangeService cc = host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			// Subscribing only after creation means the components made during loading do not set
			// the dirty flag.
			if ( cc != null ) 
			{
				cc.ComponentChanged += new ComponentChangedEventHandler( OnComponentChanged );
				cc.ComponentAdded += new ComponentEventHandler( OnComponentAddedRemoved );
				cc.ComponentRemoved += new ComponentEventHandler( OnComponentAddedRemoved );
			}

			host.EndLoad(baseClassName, loadSucceeded, errorCollection);
		}

		public override void Dispose()
		{
			// host is null if loading never ran. Removing a new delegate instance works because
			// delegates compare equal by target and method.
			IComponentChangeService cc = host == null ? null : host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if ( cc != null ) 
			{
				cc.ComponentChanged -= new ComponentChangedEventHandler( OnComponentChanged );
				cc.ComponentAdded -= new ComponentEventHandler( OnComponentAddedRemoved );
				cc.ComponentRemoved -= new ComponentEventHandler( OnComponentAddedRemoved );
			}
			base.Dispose();
		}

		private void OnComponentChanged(object sender, ComponentChangedEventArgs ce)
		{
			dirty = true;
		}

		private void OnComponentAddedRemoved(object sender, ComponentEventArgs ce)
		{
			dirty = true;
		}

		/// <summary>
		/// Requires a completed load, because host is read here. The root is passed as a Control
		/// and becomes null if the root is a plain Component; only the non-Control components are
		/// listed separately.
		/// </summary>
		public void WriteStream(ref Stream outStream) 
		{
			if ( outStream == null ) 
			{
				throw new ArgumentNullException( "BasicHostLoader.WriteStream: Invalid outStream." );
			}

			IDesignerHost designerHost = (IDesignerHost)host.GetService(typeof(IDesignerHost));

			ResxControlsWriter controlsWriter = new ResxControlsWriter();

			var nonVisualComponents = new System.Collections.Generic.List<IComponent>();
			foreach (IComponent component in designerHost.Container.Components)
			{
				if (!(component is Control))
				{
					nonVisualComponents.Add(component);
				}
			}

			controlsWriter.WriteToResx (designerHost.RootComponent as Control, nonVisualComponents, null, outStream);

			dirty = false;
		}
     
		public event EventHandler<ObjectInstanceCreatedEventArg> onObjectCreated;

		/// <summary>
		/// IComponent types go through host.CreateComponent so they are sited in the design
		/// container; a null name lets the host choose one. Other types need a public parameterless
		/// constructor. Any exception is reported through onException instead of thrown. The result
		/// is null if creation failed, or the object if a handler of onObjectCreated threw.
		/// </summary>
		private object CreateObjectInstance(Type type, string name)
		{
			object retObject = null;
			try
			{
				if( typeof(IComponent).IsAssignableFrom(type) )
				{
					if (name == null)
						retObject = host.CreateComponent( type );
					else
						retObject = host.CreateComponent( type, name );
				}
				else
					retObject = Activator.CreateInstance( type );

				if (onObjectCreated != null)
				{
					onObjectCreated(this, new ObjectInstanceCreatedEventArg(retObject));
				}
			}
			catch (Exception e)
			{
				if (onException != null)
				{
					onException(this, new ExceptionEventArg(e));
				}
			}
			return retObject;
		}

		/// <summary>
		/// The result is written back into the event args, which is how the factory receives it.
		/// New controls are put into suspended layout so the many property assignments that follow
		/// do not each trigger a layout pass.
		/// </summary>
		private void OnNeedObjectInstance(object sender, ObjectInstanceEventArg args)
		{
			args.objectInstance = this.CreateObjectInstance(args.type, args.name);

			Control aControlObject = args.objectInstance as Control;
			if (aControlObject != null)
			{
				aControlObject.SuspendLayout();//https://msdn.microsoft.com/en-us/library/system.windows.forms.control.suspendlayout(v=vs.110).aspx
			}
		}

		public event EventHandler<TypeMappingEventArg> onTypeMapping;

		private void ResumeControlsLayout()
		{
		}

		public event EventHandler<ExceptionEventArg> onException;

		/// <summary>
		/// The reader is closed in finally even if parsing throws. The += on onTypeMapping copies
		/// the loader's current handler list, so handlers attached to this loader afterwards are
		/// not seen by the factory.
		/// </summary>
		private void ReadStream(out string baseClassName)
		{
			ResxControlsParser controlsParser = new ResxControlsParser();
			ResXResourceReader reader = new ResXResourceReader(dataStream);
			try
			{
				controlsParser.ParseReader(reader);
			}
			finally
			{
				reader.Close();
			}

			ResxControlsFactory factory = new ResxControlsFactory();
			factory.onNeedObjectInstance += new EventHandler<ObjectInstanceEventArg>(OnNeedObjectInstance);
			factory.onTypeMapping += onTypeMapping;
			factory.CreateControls(controlsParser);

			baseClassName = null;

			ResumeControlsLayout();

			if (factory.RootControl != null)
			{
				baseClassName = factory.RootControl.GetType().Name;

				Control aRootControl = factory.RootControl as Control;
				if (aRootControl != null)
				{
					aRootControl.PerformLayout();
				}
			}

			// Reset so that a freshly loaded document starts clean.
			dirty = false;
		}

		protected override void PerformFlush(IDesignerSerializationManager serializationManager)
		{
		}
		
		private bool dirty = false;
		private Stream dataStream = null;
		private IDesignerLoaderHost host = null;
		private Type rootComponentType = null;
		private static readonly Attribute[] propertyAttributes = new 
			Attribute[] {DesignOnlyAttribute.No};
	}

	/// <summary>
	/// Passed to onObjectCreated subscribers with each newly created object.
	/// </summary>
	public class ObjectInstanceCreatedEventArg : EventArgs
	{
		public ObjectInstanceCreatedEventArg(object objectInstance)
		{
			this.objectInstance = objectInstance;
		}

		public object objectInstance;
	}

	/// <summary>
	/// Works as a request and reply: the factory fills type and name, and the handler stores the
	/// created object in objectInstance, which stays null if nobody does.
	/// </summary>
	public class ObjectInstanceEventArg : EventArgs
	{
		public ObjectInstanceEventArg(Type type, string name)
		{
			this.type = type;
			this.name = name;
		}
		
		public object objectInstance;
		public readonly Type type;
		public readonly string name;
	}

	/// <summary>
	/// designType comes preset with the factory's fallback type; a handler may replace it, or set
	/// it to null to make the factory skip the item.
	/// </summary>
	public class TypeMappingEventArg : EventArgs
	{
		public TypeMappingEventArg(ResxControlItem mappingItem)
		{
			this.mappingItem = mappingItem;
		}

		public Type designType;
		public readonly ResxControlItem mappingItem;
	}

	public class ExceptionEventArg : EventArgs
	{
		public readonly Exception e;

		public ExceptionEventArg(Exception e)
		{
			this.e = e;
		}
	}

	public sealed class ExclusionMappingData
	{
		public bool		ForAnyAbsentType	
		{ 
			// Ordinal comparison after trimming, so " * " matches but any other text does not.
			get { return 0 == string.Compare( this.SourceType.Trim(), STR_AnyType, StringComparison.Ordinal ); } 
		}

		public bool		Empty
		{
			get
			{
				// All three must have zero length; whitespace counts as content. The getters read
				// the strings directly, so the fields start as string.Empty.
				return ( this.SourceType.Length == 0 && this.DestType.Length == 0 && this.DestPath.Length == 0 );
			}
		}

		public string	DestPath	{ get { return destPath;	} set { destPath	= value; } }
		public string	DestType	{ get { return destType;	} set { destType	= value; } }
		public string	SourceType	{ get { return sourceType;	} set { sourceType	= value; } }

		const string	STR_AnyType		= "*";

		private string	destPath		= string.Empty;
		private string	destType		= string.Empty;
		private string	sourceType		= string.Empty;
	}
}
