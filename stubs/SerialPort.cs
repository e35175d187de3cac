// STAND-IN, compiled in only when the program is not built on Windows. It stands in for the
// serial link to the CT7 instrument (System.IO.Ports.SerialPort as Console.cs uses it). Under Mono
// the real port never raises DataReceived, cannot open a pty and never raises Disposed, and no
// instrument is attached. This class opens no device whatever the port name: every write goes to
// the instrument stand-in (CT7Device), whose replies are raised through DataReceived from its
// worker thread, as a real port does from its own thread.
using System;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace CT7
{
    /// <summary>
    /// Inside namespace CT7 the name SerialPort means this class, so Console.cs uses it unchanged.
    /// Only the members Console.cs calls are provided; they hide the base ones.
    /// </summary>
    public class SerialPort : System.IO.Ports.SerialPort
    {
        // One instrument for the whole session, so its memory and parameters outlive a reconnect.
        private static readonly CT7Device s_Device = new CT7Device();
        private static readonly SerialDataReceivedEventArgs s_Chars = (SerialDataReceivedEventArgs)Activator.CreateInstance(
            typeof(SerialDataReceivedEventArgs), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
            null, new object[] { SerialData.Chars }, null);

        private readonly StringBuilder m_In = new StringBuilder();
        private volatile bool m_Open;

        public new event SerialDataReceivedEventHandler DataReceived;

        /// <summary>
        /// Raised by Dispose (and so by Close), as Component does on .NET; Mono's port never
        /// raises it, and Console's reconnect path relies on it.
        /// </summary>
        public new event EventHandler Disposed;

        public SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
        }

        /// <summary>
        /// Opens the link to the instrument stand-in; no device file is touched.
        /// </summary>
        public new void Open()
        {
            if (m_Open) throw new InvalidOperationException("The port is already open.");
            lock (m_In) m_In.Length = 0;
            m_Open = true;
        }

        /// <summary>
        /// As on .NET, closing is disposing.
        /// </summary>
        public new void Close()
        {
            Dispose();
        }

        /// <summary>
        /// There is no OS stream; Console only hands this object to GC.SuppressFinalize and
        /// GC.ReRegisterForFinalize. Like the real port it throws when the port is closed.
        /// </summary>
        public new Stream BaseStream
        {
            get
            {
                if (!m_Open) throw new InvalidOperationException("The port is closed.");
                return Stream.Null;
            }
        }

        public new void Write(string text)
        {
            byte[] bytes = Encoding.GetBytes(text);
            Write(bytes, 0, bytes.Length);
        }

        public new void Write(byte[] buffer, int offset, int count)
        {
            if (!m_Open) throw new InvalidOperationException("The port is closed.");
            byte[] data = new byte[count];
            Array.Copy(buffer, offset, data, 0, count);
            s_Device.Receive(this, data);
        }

        public new string ReadExisting()
        {
            if (!m_Open) throw new InvalidOperationException("The port is closed.");
            lock (m_In)
            {
                string s = m_In.ToString();
                m_In.Length = 0;
                return s;
            }
        }

        public new void DiscardInBuffer()
        {
            if (!m_Open) throw new InvalidOperationException("The port is closed.");
            lock (m_In) m_In.Length = 0;
        }

        /// <summary>
        /// Called by the instrument stand-in on its worker thread with one reply. Bytes that
        /// reach a closed port are lost, as on a real link.
        /// </summary>
        internal void Deliver(string text)
        {
            if (!m_Open) return;
            lock (m_In) m_In.Append(text);
            SerialDataReceivedEventHandler handler = DataReceived;
            if (handler != null) handler(this, s_Chars);
        }

        /// <summary>
        /// Reached by Dispose and Close, whether called through this class or through the base
        /// type (Console.CT7Serial).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            m_Open = false;
            base.Dispose(disposing);
            if (disposing)
            {
                EventHandler handler = Disposed;
                if (handler != null) handler(this, EventArgs.Empty);
            }
        }
    }
}
