using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Threading;
using System.Runtime.ConstrainedExecution;
using System.Security.Cryptography;
using System.Security.Principal;
using Microsoft.Win32.NativeComInterfaces;

namespace Dorbefen.Windows.Forms
{
    /// <summary>
    /// Represents an item that has been selected by the
    /// <see cref="ContainerBrowser"/>.
    /// </summary>
    public class ContainerBrowserSelectedItem : IDisposable
    {
        /// <summary>
        /// Do not refer to this variable directly.
        /// Always use the <see cref="Bind"/> method instead.
        /// </summary>
        private IADs adsObject;
        /// <summary>
        /// The path of the object to be represented.
        /// </summary>
        private readonly string adsPath;
        /// <summary>
        /// One lock shared by every instance, so binds and unbinds of all selected items run one at
        /// a time.
        /// </summary>
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Determines whether a property has changed and should be updated.
        /// </summary>
        private volatile bool changed;
        /// <summary>
        /// Stays null when the single-argument constructor is used; Bind then opens the object
        /// without explicit credentials.
        /// </summary>
        private readonly NetworkCredential credential;
        /// <summary>
        /// False while the object has not been disposed.
        /// </summary>
        private volatile bool disposed;
        /// <summary>
        /// Do not refer to this variable directly.
        /// Always use the <see cref="ObjectClass"/> property instead.
        /// </summary>
        private string objectClass;
        /// <summary>
        /// Defaults to true. When credentials are supplied, true adds signing and sealing to the
        /// secure bind.
        /// </summary>
        private readonly bool protectConnection;
        /// <summary>
        /// False if the object should not be selectable, true otherwise.
        /// </summary>
        private volatile bool selectable;
        /// <summary>
        /// Consulted only when credentials are set and protectConnection is false. True then leaves
        /// the secure-authentication flag off.
        /// </summary>
        private readonly bool useSimpleAuthentication;

        /// <summary>
        /// True if a property has changed and needs to be updated, false
        /// otherwise.  This refers to the <see cref="IsSelectable"/> property.
        /// </summary>
        internal bool IsChanged
        {
            [DebuggerStepThrough]
            get
            {
                return this.changed;
            }
        }

        /// <summary>
        /// Gets or sets whether or not the object is selectable in the
        /// <see cref="ContainerBrowser"/>.
        /// </summary>
        public bool IsSelectable
        {
            [DebuggerStepThrough]
            get
            {
                return this.selectable;
            }
            [DebuggerStepThrough]
            set
            {
                this.selectable = value;
                // Marks a change on every assignment, even when the new value equals the old one.
                this.changed = true;
            }
        }

        /// <summary>
        /// Gets the class of the object represented by this instance of the
        /// <see cref="ContainerBrowserSelectedItem"/> class.
        /// </summary>
        public string ObjectClass
        {
            [DebuggerStepThrough]
            get
            {
                // The first read binds to the directory and caches the class. An empty cached
                // value triggers another bind and read.
                if (string.IsNullOrEmpty(this.objectClass))
                {
                    this.Bind();
                    this.objectClass = this.adsObject.Class;
                }
                return this.objectClass;
            }
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ContainerBrowserSelectedItem"/> class based on the
        /// specified parameters.
        /// </summary>
        /// <param name="adsPath">
        /// The ADs path of the object to be represented.
        /// </param>
        [DebuggerStepThrough]
        internal ContainerBrowserSelectedItem(string adsPath)
        {
            this.adsObject = null;
            this.adsPath = adsPath;
            this.changed = false;
            this.credential = null;
            this.disposed = false;
            this.protectConnection = true;
            this.selectable = true;
            this.useSimpleAuthentication = false;
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ContainerBrowserSelectedItem"/> class based on the
        /// specified parameters.
        /// </summary>
        /// <param name="adsPath">
        /// The ADs path of the object to be represented.
        /// </param>
        /// <param name="credential">
        /// The credentials to be used to authenticate with the directory.
        /// </param>
        /// <param name="protectConnection">
        /// False if the connection should not be protected.
        /// </param>
        /// <param name="useSimpleAuthentication">
        /// True if simple authentication should be used, false otherwise.
        /// </param>
        [DebuggerStepThrough]
        internal ContainerBrowserSelectedItem(string adsPath, NetworkCredential credential, bool protectConnection,
            bool useSimpleAuthentication)
            : this(adsPath)
        {
            this.credential = credential;
            this.protectConnection = protectConnection;
            this.useSimpleAuthentication = useSimpleAuthentication;
        }

        /// <summary>
        /// Finalizer path: disposing is false, and Unbind still releases the COM object.
        /// </summary>
        [DebuggerStepThrough]
        ~ContainerBrowserSelectedItem()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Lazily loads the adsObject object when this class is bound.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityPermission(SecurityAction.Demand)]
        private void Bind()
        {
            // Once an object is held, later calls return without taking the lock.
            if (this.adsObject == null)
            {
                lock (ContainerBrowserSelectedItem.syncRoot)
                {
                    // Gives a thread with no apartment an MTA before the COM call.
                    if (Thread.CurrentThread.GetApartmentState() == ApartmentState.Unknown)
                        Thread.CurrentThread.SetApartmentState(ApartmentState.MTA);
                    // Interface ID requested from ADsOpenObject. The result is cast to IADs below.
                    Guid guidIAds = new Guid("FD8256D0-FD15-11CE-ABC4-02608C9E7553");
                    try
                    {
                        object adsObject;
                        // Every bind carries the server-bind flag, whichever credential branch
                        // runs.
                        ADS_AUTHENTICATION_ENUM authenticationType = ADS_AUTHENTICATION_ENUM.ADS_SERVER_BIND;
                        NetworkCredential credentialWithDomainPrefix = NetUtils.GetCredentialWithDomain(this.credential);
                        if (NetUtils.IsCredentialUserNameAndPasswordSet(credentialWithDomainPrefix))
                        {
                            // With credentials: protected gives secure, signed and sealed;
                            // unprotected gives secure only; unprotected with simple
                            // authentication adds neither flag.
                            if (this.protectConnection)
                                authenticationType |= ADS_AUTHENTICATION_ENUM.ADS_SECURE_AUTHENTICATION |
                                    ADS_AUTHENTICATION_ENUM.ADS_USE_SIGNING | ADS_AUTHENTICATION_ENUM.ADS_USE_SEALING;
                            else if (!this.useSimpleAuthentication)
                                authenticationType |= ADS_AUTHENTICATION_ENUM.ADS_SECURE_AUTHENTICATION;

                            SafeNativeMethods.ADsOpenObject(this.adsPath, this.credential.UserName,
                                this.credential.Password, authenticationType, ref guidIAds, out adsObject);
                        }
                        else
                        {
                            // Without a usable user name and password, the bind always uses secure
                            // authentication. protectConnection and useSimpleAuthentication play
                            // no part here.
                            authenticationType |= ADS_AUTHENTICATION_ENUM.ADS_SECURE_AUTHENTICATION;
                            SafeNativeMethods.ADsOpenObject(this.adsPath, null, null, authenticationType, ref guidIAds,
                                out adsObject);
                        }

                        // Only a successful open reaches here. If ADsOpenObject throws, adsObject
                        // stays null and the next call tries again.
                        this.adsObject = (IADs)adsObject;
                        return;
                    }
                    catch (EntryPointNotFoundException)
                    {
                        // Only a missing entry point is translated. Every other exception from the
                        // bind propagates unchanged.
                        throw new InvalidOperationException("Active Directory Client Extension is not installed " +
                            "on this computer.");
                    }
                }
            }
        }

        [DebuggerStepThrough]
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first, whether from Dispose or the finalizer.
            if (!this.disposed)
            {
                this.Unbind();
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Explicit interface member that forwards to the public Dispose.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose();
        }

        /// <summary>
        /// Unbinds the adsObject object.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityPermission(SecurityAction.Demand)]
        private void Unbind()
        {
            if (this.adsObject != null)
            {
                lock (ContainerBrowserSelectedItem.syncRoot)
                {
                    // Releases this wrapper's reference and clears the field, so a later Bind
                    // would open a new object.
                    Marshal.ReleaseComObject(this.adsObject);
                    this.adsObject = null;
                }
            }
        }
    }
}
