/*
 * Holds one named setting as a stored string value and a default string, plus an ordered option
 * list; reading the value falls back to the default while no stored value is set.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Data.Common;

namespace mcat
{
    public class ConfigEntry
    {
        // valor guardado en db
        private string _actualValue;

        // valor por defecto
        private string _defaultValue;

        // una clave unica para este parametro/valor
        // recomendado: [Clase/Capa]_[NombreParametro]
        public string Parameter {
            get;
            set;
        }

        // el valor
        public string ActualValue {
            // Only null triggers the fallback: stored null with default "200" reads "200", but a
            // stored non-null string is returned as is.
            get {
                return _actualValue != null ? _actualValue : _defaultValue;
            }
            set {
                _actualValue = value;
            }
        }

        public string DefaultValue {
            get {
                return _defaultValue;
            }
            set {
                _defaultValue = value;
            }
        }

        public bool HasDefault {
            get;
            set;
        }

        /// <summary>
        /// Keys are the option order, so enumeration always runs in ascending key order whatever
        /// order options were added in.
        /// </summary>
        private SortedList<int, string> _options = new SortedList<int, string>( );
        public SortedList<int, string> Options {
            get {
                return _options;
            }
        }
    }
}
