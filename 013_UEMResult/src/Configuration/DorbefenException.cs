using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace UEMResult.Configuration
{
   [Serializable]
   public class DorbefenException : Exception
   {
      public DorbefenException()
      {
         // must have default ctor for serialization
      }

      public DorbefenException(String message) : base(message)
      {
         // base ctor does the job
      }

      public DorbefenException(String message, Exception innerException) : base(message, innerException)
      {
         // base ctor does the job
      }

      /// <summary>
      /// Lets the exception be rebuilt when it is deserialized.
      /// </summary>
      protected DorbefenException(SerializationInfo info, StreamingContext context) : base(info, context)
      {
         // base ctor does the job
      }

      /// <summary>
      /// Builds the message with the current culture. Placeholders in format must match args, or
      /// string.Format throws a FormatException.
      /// </summary>
      internal DorbefenException(Exception innerException, String format, params object[] args)
                                : base(string.Format(CultureInfo.CurrentCulture, format, args), innerException)
      {
         // base ctor does the job
      }
   }
}
