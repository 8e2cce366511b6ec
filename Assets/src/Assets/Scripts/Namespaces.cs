// Namespaces that the scripts import (using) but where none of the types they use lives: an empty
// declaration keeps each using valid.
namespace EvroZa.Config { }
namespace ValreTo.Controller { }
namespace ValreTo.Model { }
namespace com.ixtaro.sicbo.scripts { }
namespace com.ixtaro.unity.utils { }
namespace com.ixtaro.unity.network { }
