/*
 * AutoMapper profile pairing database models with DTOs and data classes by property name. Only
 * usuario and UsuarioNewDTO map in both directions. The three clista_*_pregunta catalogs all map
 * into ListaPreguntas, and properties with no match are left at their defaults.
 */
using API_RALMEREL.Models;
using AutoMapper;
using Entidades.ModelCertificadoDTO;

namespace Entidades.Maper1;

public class MappingProfile : Profile
{
    public MappingProfile()
    {
        CreateMap<usuario, Usuario>();
        CreateMap<usuario, UsuarioNewDTO>();
        CreateMap<UsuarioNewDTO, usuario>();
        CreateMap<ClienteNewDTO, cliente>();
        CreateMap<cliente, ClienteDTO>();
        CreateMap<SolicitudServicio, solicitud_servicio>();
        CreateMap<inspector, Inspector>();
        CreateMap<clista_a_pregunta, ListaPreguntas>();
        CreateMap<clista_b_pregunta, ListaPreguntas>();
        CreateMap<clista_c_pregunta, ListaPreguntas>();
    }
}
